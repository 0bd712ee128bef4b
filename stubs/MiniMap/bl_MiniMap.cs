// Stand-in for the minimap library's bl_MiniMap: the map centres on its target each frame.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;

    void LateUpdate()
    {
        if (m_Target)
            transform.position = new Vector3(m_Target.transform.position.x, transform.position.y, m_Target.transform.position.z);
    }
}
