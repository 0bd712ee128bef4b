// Stand-in for the RPG kit's DestroyObjectC: once enabled, removes its object after a delay.
using UnityEngine;

public class DestroyObjectC : MonoBehaviour
{
    public float duration = 1.5f;

    void OnEnable()
    {
        Destroy(gameObject, duration);
    }
}
