// Stand-in for MalbersAnimations.Utilities.ActiveMeshes: sets of meshes, one shown per set.
using UnityEngine;

namespace MalbersAnimations.Utilities
{
    public class ActiveMeshes : MonoBehaviour
    {
        [System.Serializable]
        public class MeshSet
        {
            public string Name;
            public GameObject[] meshes;
            public int Current;
        }

        public MeshSet[] Meshes;

        /// <summary>Shows the next mesh of the set.</summary>
        public void ChangeMesh(int set)
        {
            ChangeMesh(set, true);
        }

        /// <summary>Shows the next or the previous mesh of the set, wrapping at both ends.</summary>
        public void ChangeMesh(int set, bool next)
        {
            int count = Meshes[set].meshes.Length;
            ChangeMesh(set, (Meshes[set].Current + (next ? 1 : count - 1)) % count);
        }

        /// <summary>Shows that mesh of the set and hides the others.</summary>
        public void ChangeMesh(int set, int index)
        {
            Meshes[set].Current = index;
            for (int i = 0; i < Meshes[set].meshes.Length; i++)
                Meshes[set].meshes[i].SetActive(i == index);
        }
    }
}
