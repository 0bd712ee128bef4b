/*
 * Moves forward 0.1 local units per frame and destroys itself after 10 seconds. On touching an
 * object named Cube, it destroys itself and that object.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    bool shoot;
    void Start()
    {
        Destroy(gameObject, 10);
    }

    void Update()
    {
        transform.Translate(new Vector3(0, 0, .1f));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Cube")
        {
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}
