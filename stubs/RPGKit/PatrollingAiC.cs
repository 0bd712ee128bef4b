// Stand-in for the RPG kit's PatrollingAiC: walks forward at its speed, with the marker object (Target) that shows it can be struck.
using UnityEngine;

public class PatrollingAiC : MonoBehaviour
{
    public GameObject Target;
    public float speed;

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
}
