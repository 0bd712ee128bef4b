// Stand-in for the RPG kit's DamagePopupC: shows its text briefly, then goes.
using UnityEngine;

public class DamagePopupC : MonoBehaviour
{
    public string damage = "";
    public GUIStyle fontStyle = new GUIStyle();
    public float duration = 1.5f;

    void Start()
    {
        Debug.Log("Popup " + damage);
        Destroy(gameObject, duration);
    }
}
