/*
 * Eases this object's position and rotation toward the `to` transform every frame while allowLerp
 * is set, and SetPos snaps it to a start pose and swaps in a new target.
 */
using UnityEngine;

public class CamLerp : MonoBehaviour
{
    public static CamLerp ins;
    public Transform fromPos;
    public Transform to;
    public bool allowLerp = true;

    public void Awake()
    {
        ins = this;
    }
    void Update()
    {
        if (!allowLerp)
            return;
        // Each frame closes about deltaTime of the remaining gap (1/60 at 60 fps), so the motion
        // slows as it nears the target.
        transform.position = Vector3.Lerp (transform.position, to.position, Time.deltaTime*1);
        transform.rotation = Quaternion.Lerp(transform.rotation,to.rotation, Time.deltaTime*1);
	}

    public void SetPos(Transform start,Transform end)
    {
        transform.position = start.position;
        transform.rotation = start.rotation;
        to = end;
    }
}
