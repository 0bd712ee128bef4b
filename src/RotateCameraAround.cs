using UnityEngine;

/// <summary>
/// Circles ObjectLookAt at speed degrees a second, always looking at it.
/// </summary>
public class RotateCameraAround : MonoBehaviour
{
    public Transform ObjectLookAt;
    public float speed = 10;

    void Update()
    {
        if (!ObjectLookAt)
            return;
        transform.RotateAround(ObjectLookAt.position, Vector3.up, speed * Time.deltaTime);
        transform.LookAt(ObjectLookAt);
    }
}
