// Stand-in for ControlFreak2's TouchButton: an on-screen button whose press binding can be switched off.
using UnityEngine;

namespace ControlFreak2
{
    public class TouchButton : MonoBehaviour
    {
        [System.Serializable]
        public class DigitalBinding
        {
            public bool enabled = true;
        }

        public DigitalBinding pressBinding = new DigitalBinding();
    }
}
