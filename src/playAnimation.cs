/*
 * Calls Animator.Play for the "Rex|Stand1B1" state on its own Animator every frame.
 */
using UnityEngine;

public class playAnimation : MonoBehaviour 
{

	public Animator anim;

	void Start () 
	{
		anim = GetComponent<Animator>();
	}
	
	void Update () 
	{
		anim.Play("Rex|Stand1B1");
	}
}
