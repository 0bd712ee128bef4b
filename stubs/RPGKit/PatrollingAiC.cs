// Stand-in for the RPG kit's PatrollingAiC: an enemy's patrol, with the marker object (Target) that shows it can be struck.
using UnityEngine;

public class PatrollingAiC : MonoBehaviour
{
    public GameObject Target;
}
