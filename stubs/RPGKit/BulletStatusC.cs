// Stand-in for the RPG kit's BulletStatusC: a shot that flies forward and damages what it enters, then goes.
using UnityEngine;

public class BulletStatusC : MonoBehaviour
{
    public float speed = 20;
    public float duration = 3;
    int atk, matk;
    string shooterTag = "";
    GameObject shooter;

    public void Setting(int str, int mag, string tag, GameObject owner)
    {
        atk = str;
        matk = mag;
        shooterTag = tag;
        shooter = owner;
    }

    void Start()
    {
        Destroy(gameObject, duration);
    }

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == shooterTag || other.gameObject == shooter)
            return;
        StatusC status = other.GetComponent<StatusC>();
        VehicleHealth vehicle = other.GetComponent<VehicleHealth>();
        if (status)
            status.OnDamage(atk + matk);
        else if (vehicle)
            vehicle.Health -= atk + matk;
        else
            return;
        Destroy(gameObject);
    }
}
