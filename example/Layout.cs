/*
 * Helpers that build scene objects in code. Obj creates a named GameObject, parents it, places it
 * in local space, tags it and sets its active state. The other helpers call Obj and then attach
 * the components that a UI element, skinned renderer or button needs. Sound and Cube build plain
 * data objects instead of scene objects.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene layouts use to make objects as an editor would.
/// </summary>
public static class Layout
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        // The parent is tested with Unity's bool conversion, so a null or destroyed parent leaves
        // the object at the scene root. SetParent runs before localPosition is set, so x, y and z
        // are measured in the parent's space.
        if (parent)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null)
            go.tag = tag;
        // The active state is applied last, after parenting, position and tag, so an inactive
        // object is still fully placed and tagged.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        return Obj(name, parent, active: active);
    }

    public static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    public static Button Btn(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active: active);
        go.Add<Image>();
        return go.Add<Button>();
    }

    public static GameObject Prefab(GameObject go)
    {
        return Engine.MarkPrefab(go);
    }

    public static AudioItem Sound(string name, float minTimeBetweenCall = 0, bool loop = false, float length = 1)
    {
        // lastTimePlayed starts at -1. The clip array holds a single clip that shares the item's
        // name and has the given length.
        return new AudioItem { name = name, MinTimeBetweenCall = minTimeBetweenCall, loop = loop, clip = new[] { new AudioClip(name, length) }, lastTimePlayed = -1 };
    }

    /// <summary>A SkinnedMeshRenderer with the given materials on a child of parent.</summary>
    public static SkinnedMeshRenderer Skin(string name, GameObject parent, params string[] materials)
    {
        SkinnedMeshRenderer r = Obj(name, parent).Add<SkinnedMeshRenderer>();
        // One new Material is made per name, in the order given, so the first name fills the first
        // material slot.
        r.sharedMaterials = System.Array.ConvertAll(materials, m => new Material(m));
        return r;
    }

    public static Mesh Cube(string name)
    {
        Mesh mesh = new Mesh(name);
        // These are the eight corners of a unit cube. Indices 0 to 3 lie on the z = 0 face and 4
        // to 7 on the z = 1 face, each set going counter-clockwise around x and y.
        mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(0, 1, 1) };
        // There are 36 indices, which make two triangles for each of the six faces. For example,
        // 0,2,1 and 0,3,2 together cover the z = 0 face.
        mesh.triangles = new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 7, 6, 3, 6, 2, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 };
        return mesh;
    }
}
