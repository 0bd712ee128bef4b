// Stand-in for MalbersAnimations' free-look camera rig: the rig follows its target each frame.
using UnityEngine;

namespace MalbersAnimations
{
    public class MFreeLookCamera : MonoBehaviour
    {
        public Transform m_Target;

        void LateUpdate()
        {
            if (m_Target)
                transform.position = m_Target.position;
        }
    }
}
