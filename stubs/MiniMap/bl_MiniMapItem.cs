// Stand-in for the minimap library's bl_MiniMapItem: a marker shown on the map while the script is enabled; nothing is drawn.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
}
