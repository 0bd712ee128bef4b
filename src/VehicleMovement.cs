/*
 * Follows a waypoint list. Start puts the object on the first waypoint and targets the second.
 * Update then checks when the object is within 0.2 units of the target, so SetNewDestination can
 * move step on and face the next one.
 */
using UnityEngine;

public class VehicleMovement : MonoBehaviour
{
    public float speed = 4f;
    public Transform[] wayPoints;
    bool begin;
    int step;
    bool temp;
    Rigidbody rb;

    void Start()
    {
        if (wayPoints.Length > 0)
        {
            transform.position = wayPoints[0].position;
            step = 1;
            begin = true;

            if (step < wayPoints.Length)
                print(wayPoints[step].name);
        }
        if (GetComponent<Rigidbody>())
            rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (begin)
            if (step < wayPoints.Length)
            {
                print("moving");
            }

        // The step bound stops the array access once the last waypoint is passed.
        if (step < wayPoints.Length && Vector3.Distance(transform.position, wayPoints[step].position) < 0.2f && !temp)
        {
            temp = true;
            SetNewDestination();
        }
    }
    void SetNewDestination()
    {
        step++;
        // Example with 3 waypoints: step 1 becomes 2 and the object faces waypoint 2; step 2
        // becomes 3, equal to Length, so begin is cleared and LookAt is skipped.
        if (step == wayPoints.Length)
        {
            begin = false;
        }
        else
            transform.LookAt(wayPoints[step]);

        print("function");
        temp = false;
    }
}
