// Stand-in for Borodar.FarlandSkies.Core.Helpers: the scene singleton base that gives a manager its Instance.
using UnityEngine;

namespace Borodar.FarlandSkies.Core.Helpers
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                    instance = FindObjectOfType(typeof(T)) as T;
                return instance;
            }
        }
    }
}
