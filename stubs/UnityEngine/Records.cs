// Stand-in for Unity's plain records: audio, animation, renderers, meshes, materials, terrain, UI, UnityEvent, GUIStyle and the ad service; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1;
        public AudioClip() { }
        public AudioClip(string name, float length = 1) { objName = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        float playedAt = float.NegativeInfinity, playLength;

        public bool isPlaying { get { return playedAt > float.NegativeInfinity && (loop || Time.unscaledTime < playedAt + playLength); } }
        public void Play() { if (clip) { playedAt = Time.unscaledTime; playLength = clip.length; } }
        public void PlayOneShot(AudioClip c) { if (c) { playedAt = Time.unscaledTime; playLength = Math.Max(playLength, c.length); } }
        public void Stop() { playedAt = float.NegativeInfinity; playLength = 0; }
    }

    public static class AudioListener { public static float volume = 1; }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
        public AnimationClip(string name) { objName = name; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        /// <summary>
        /// Play changes the state at once here, so GetCurrentAnimatorStateInfo reports it straight
        /// away, unlike Unity, which switches on the next animator update.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var b) && b; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
    }

    public class Animation : Behaviour
    {
        string playing;
        /// <summary>
        /// Play always returns true here, unlike Unity, which returns false when the component has
        /// no clip of that name.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }
        public void CrossFade(string name, float fadeLength) { playing = name; }
        public bool IsPlaying(string name) { return playing == name; }
    }

    public class Texture : Object
    {
        public Texture() { }
        public Texture(string name) { objName = name; }
    }
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { objName = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(string name) { objName = name; }
        public Material(Material source) { objName = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public Mesh() { }
        public Mesh(string name) { objName = name; }
        public int vertexCount { get { return vertices.Length; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>
        /// material and materials hand back the shared materials here, unlike Unity, whose getters
        /// give the renderer its own copies on first use.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class MeshFilter : Component { public Mesh sharedMesh; }

    public class TerrainData : Object
    {
        public int heightmapResolution = 2;
        public Vector3 size = new Vector3(10, 10, 10);
        public float[,] heights = new float[2, 2];
        public float[,] GetHeights(int x, int y, int w, int h)
        {
            var r = new float[h, w];
            for (int i = 0; i < h; i++) for (int j = 0; j < w; j++) r[i, j] = heights[y + i, x + j];
            return r;
        }
    }
    public class Terrain : Behaviour { public TerrainData terrainData; }

    public class Canvas : Behaviour { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class GUIStyleState { public Color textColor = new Color(0, 0, 0); }
    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class Selectable : MonoBehaviour { public bool interactable = true; }
    public class Button : Selectable { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    /// <summary>Plain ad service: every placement is ready and every ad is watched to the end.</summary>
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement.Show " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
