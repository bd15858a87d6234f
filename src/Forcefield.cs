/*
 * Trigger volume that sends each entering object a vector along its forward axis, as an impulse or
 * a continuous force depending on forceType. On exit it sends the same vector again for removal.
 */
using UnityEngine;

public class Forcefield : MonoBehaviour {

	public enum ForceType
	{
		Push,
		Force
	}

	public ForceType forceType;
	public float forceMagnitude = 0.1f;

	void OnTriggerEnter (Collider c) {

		switch(forceType)
		{
			case ForceType.Push:
				c.gameObject.SendMessage("AddImpulse", transform.forward * forceMagnitude, SendMessageOptions.DontRequireReceiver);
				break;
			case ForceType.Force:
				c.gameObject.SendMessage("AddForceExt", transform.forward * forceMagnitude, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	void OnTriggerExit (Collider c) {

		switch(forceType)
		{
			case ForceType.Push:
				// The exit message recomputes the vector, so forward and forceMagnitude must stay
				// unchanged while a body is inside for the receiver's sum to cancel.
				c.gameObject.SendMessage("RemoveImpulse", transform.forward * forceMagnitude, SendMessageOptions.DontRequireReceiver);
				break;
			case ForceType.Force:
				c.gameObject.SendMessage("RemoveForceExt", transform.forward * forceMagnitude, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}
}
