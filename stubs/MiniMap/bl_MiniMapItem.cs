// Stand-in for the minimap library's bl_MiniMapItem: a marker shown on the map while the script is enabled.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public Sprite Icon;

    void OnEnable()
    {
        Debug.Log("Minimap marker shown: " + name);
    }
}
