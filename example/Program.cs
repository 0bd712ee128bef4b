/*
 * Runs the game without an editor. Main registers the scenes, loads saved prefs and MainMenu, then
 * reads commands from the file named in the first argument or from standard input. Reading stops
 * when input ends or the engine asks to quit, and prefs are saved at exit. Do splits a line into
 * words and dispatches on the first one; most commands call Engine and then step a frame or run
 * some time so the game reacts before the next line. Click, Move and Show look up objects or
 * components by name or type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: lays out the scenes, loads MainMenu and plays typed commands, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// This is a relative path, so prefs are read from and written back to the working directory.
    /// </summary>
    const string PrefsFile = "playerprefs.txt";

    public static int Main(string[] args)
    {
        Boot();
        Engine.LoadPrefs(PrefsFile);
        Engine.LoadScene("MainMenu");
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        // QuitRequested is checked before each read, so a quit raised while handling a line ends
        // the loop without reading further input.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            string reply = Do(line);
            // Blank lines, comment lines and commands that succeed quietly all return an empty
            // string, so they print nothing.
            if (reply != "")
                Console.WriteLine(reply);
        }
        Engine.SavePrefs(PrefsFile);
        return 0;
    }

    /// <summary>A fresh world with the scenes registered in build order.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.AddScene("MainMenu", Scenes.MainMenu);
        Engine.AddScene("Loading", Scenes.Loading);
        // Three scenes share QuestWorld, which reads the active scene name to tell them apart.
        Engine.AddScene("Jungle", Scenes.QuestWorld);
        Engine.AddScene("Desert", Scenes.QuestWorld);
        Engine.AddScene("Snow", Scenes.QuestWorld);
        Engine.AddScene("LevelSelection", Scenes.LevelSelection);
        Engine.AddScene("GamePlayQuest", Scenes.GamePlayQuest);
    }

    /// <summary>Plays one command and returns what it has to say.</summary>
    public static string Do(string line)
    {
        // Empty entries are dropped, so several spaces count as one. A first word starting with #
        // makes the whole line a comment.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return "";
        // Missing words raise IndexOutOfRangeException, bad numbers raise FormatException, and
        // unknown key names raise ArgumentException. The filter turns these three into a bad
        // command reply and lets any other exception propagate.
        try
        {
            switch (w[0])
            {
                case "load":
                    // The name is checked against the registered scenes first, so an unknown scene
                    // gets its own reply instead of a load attempt.
                    if (Engine.SceneIndex(w[1]) < 0)
                        return "no scene " + w[1];
                    UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
                    Engine.Frame();
                    return "";
                case "wait":
                    Engine.Run(Num(w[1]));
                    return "";
                case "click":
                    return Click(w);
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    // The key press is followed by Run(2 / 60), about 0.033, before the next
                    // command.
                    Engine.Run(2 / 60f);
                    return "";
                case "button":
                    Engine.PressButton(w[1]);
                    Engine.Frame();
                    return "";
                case "touch":
                    Engine.Tap(Num(w[1]), Num(w[2]));
                    Engine.Run(2 / 60f);
                    return "";
                case "mouse":
                    // The words are the mouse button number, x, y, and then how long it is held
                    // before release.
                    Engine.HoldMouse(int.Parse(w[1]), Num(w[2]), Num(w[3]));
                    Engine.Run(Num(w[4]));
                    Engine.ReleaseMouse();
                    return "";
                case "move":
                    return Move(w[1], new Vector3(Num(w[2]), Num(w[3]), Num(w[4])));
                case "pref":
                    // Everything after the key is rejoined with single spaces. The value is stored
                    // as an int if it parses as one, otherwise as an invariant-culture float,
                    // otherwise as text: "pref Coins 5" stores int 5 and "pref Vol 0.5" stores
                    // float 0.5.
                    string value = string.Join(" ", w.Skip(2));
                    if (int.TryParse(value, out int i)) PlayerPrefs.SetInt(w[1], i);
                    else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(w[1], f);
                    else PlayerPrefs.SetString(w[1], value);
                    return "";
                case "show":
                    return Show(w[1]);
                case "prefs":
                    // Prefs are written to a temporary file, read back with lines sorted, and the
                    // file is deleted, so the listing does not depend on save order.
                    string path = Path.GetTempFileName();
                    Engine.SavePrefs(path);
                    string all = string.Join(Environment.NewLine, File.ReadAllLines(path).OrderBy(l => l));
                    File.Delete(path);
                    return all;
                default:
                    return "unknown command " + w[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "bad command: " + line.Trim();
        }
    }

    static float Num(string s)
    {
        // The invariant culture makes "1.5" parse the same on every system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>click Type.Method [ARG] [@OBJECT]: a button press on the active component of that type.</summary>
    static string Click(string[] w)
    {
        // w[1] must be Type.Method with exactly one dot; any other shape gets the no type reply.
        string[] parts = w[1].Split('.');
        // The first later word starting with @ names the object, and the first without @ is the
        // argument. For example, "click A.B 3 @X" passes 3 to B on the object named X.
        string objectName = w.Skip(2).FirstOrDefault(a => a.StartsWith("@"))?.Substring(1);
        string arg = w.Skip(2).FirstOrDefault(a => !a.StartsWith("@"));
        // The type is looked up by full name in GamePlay's assembly, then by short name in
        // GameObject's assembly.
        Type type = typeof(GamePlay).Assembly.GetType(parts[0]) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        if (type == null || parts.Length != 2)
            return "no type " + w[1];
        // This takes the first component of that type whose object name matches (when a name is
        // given). If the component is a Behaviour, it must also be enabled.
        Component target = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
            .FirstOrDefault(c => (objectName == null || c.name == objectName) && (!(c is Behaviour b) || b.enabled));
        if (target == null)
            return "no active " + parts[0] + (objectName != null ? " on " + objectName : "");
        // An overload whose parameter count matches the words given (0 or 1) is preferred.
        // Otherwise the first overload with only optional parameters is used.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().All(p => p.IsOptional));
        if (method == null)
            return "no method " + w[1];
        // The argument is converted to the first parameter's type, and every other parameter gets
        // its default. For example, "3" becomes int 3 for an int parameter.
        object[] args = method.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        object result;
        try { result = method.Invoke(target, args); }
        catch (TargetInvocationException e) { Engine.Report(e.InnerException, w[1]); result = null; }
        // An IEnumerator result is started as a coroutine on the target, so a coroutine method
        // actually runs.
        if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
            mb.StartCoroutine(routine);
        Engine.Frame();
        return "";
    }

    /// <summary>The object walks there: a CharacterController moves (and hits what it touches), else it is placed.</summary>
    static string Move(string name, Vector3 to)
    {
        // GameObject.Find only finds active objects, which is why the reply says no active object.
        GameObject go = GameObject.Find(name);
        if (!go)
            return "no active object " + name;
        CharacterController controller = go.GetComponent<CharacterController>();
        // CharacterController.Move takes a displacement and is stopped by collisions, so it gets
        // the target minus the current position and may end short of the target.
        if (controller)
            controller.Move(to - go.transform.position);
        else
            go.transform.position = to;
        Engine.Frame();
        return "";
    }

    static string Show(string name)
    {
        GameObject go = Engine.FindAny(name);
        if (!go)
            return "no object " + name;
        Text text = go.GetComponent<Text>();
        // The reply reports activeInHierarchy, so a child of an inactive parent shows as inactive.
        // The quoted text is added only when the object has a Text.
        return name + ": " + (go.activeInHierarchy ? "active" : "inactive") + (text ? " \"" + text.text + "\"" : "");
    }
}
