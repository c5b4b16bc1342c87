/*
 * Spins this object every frame about each enabled local axis, turning speed degrees per second of
 * frame time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public bool x = false;

	public bool y = false;

	public bool z = false;
	
	public float speed = 10f;

	public Transform cachedTransform;

	private void Awake()
	{
		cachedTransform = transform;
	}

	private void Update()
	{
		float time = Time.deltaTime;
	
		if (z)
			cachedTransform.Rotate(Vector3.forward, speed * time);

		if (y)
			cachedTransform.Rotate(Vector3.up, speed * time);

		// Vector3.left makes positive speed turn opposite to the positive x axis.
		if (x)
			cachedTransform.Rotate(Vector3.left, speed * time);
	}

}
