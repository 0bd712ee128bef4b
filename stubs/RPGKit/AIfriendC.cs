// Stand-in for the RPG kit's AIfriendC: an ally that walks after its master.
using UnityEngine;

public class AIfriendC : MonoBehaviour
{
    public Transform master;
    public float speed = 6;
    public float followDistance = 3;

    void Update()
    {
        if (!master)
            return;
        Vector3 offset = master.position - transform.position;
        if (offset.magnitude > followDistance)
        {
            transform.LookAt(new Vector3(master.position.x, transform.position.y, master.position.z));
            transform.position = Vector3.MoveTowards(transform.position, master.position, speed * Time.deltaTime);
        }
    }
}
