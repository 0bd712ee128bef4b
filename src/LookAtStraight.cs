using UnityEngine;

/// <summary>
/// Turns its object toward the target about the vertical axis only, like a pointing arrow.
/// </summary>
public class LookAtStraight : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (!target)
            return;
        Vector3 direction = target.position - transform.position;
        direction.y = 0;
        if (direction.sqrMagnitude > 0)
            transform.rotation = Quaternion.LookRotation(direction);
    }
}
