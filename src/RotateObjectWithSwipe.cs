using UnityEngine;

/// <summary>
/// Right mouse drag rotates the object on both axes; with no drag it spins steadily around Y.
/// </summary>
public class RotateObjectWithSwipe : MonoBehaviour {


	public float horizontalSpeed = 1.0f;
	public float verticalSpeed = 1.0f;
	public float rotationSpeed = 0.25f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if(Input.GetMouseButton(1))
		{
			//Right mouse button
			float h = horizontalSpeed * Input.GetAxis("Mouse X");
			float v = verticalSpeed * Input.GetAxis("Mouse Y");
			
			transform.Rotate(-v, -h, 0);
		}
		else
		{
			//left mouse button... or no mouse button...
			
			//Spin On Spot
			transform.Rotate(0, rotationSpeed, 0);
		}
		
	}
}
