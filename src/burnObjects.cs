/*
 * When a collider tagged "CanBurn" enters this trigger, spawns firePrefab at that object using the
 * prefab's own rotation, then sets that collider's isTrigger to false.
 */
using UnityEngine;

public class burnObjects : MonoBehaviour
{
    public GameObject firePrefab;
    void Start()
    {

    }

    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CanBurn")
        {
            Instantiate(firePrefab, other.transform.position, firePrefab.transform.rotation);
            other.isTrigger = false;
        }
    }

}
