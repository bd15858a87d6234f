/*
 * A pickup that can be fixed to a character's rigidbody. Start builds a highlight copy of its
 * renderers with physics and gameplay components removed, shown by OnPlayerHovering only while
 * unattached. Attach positions the weapon on the target and joins them with a FixedJoint. While
 * attached it counts down lifeTime and gets a small upward push each physics step, and at zero it
 * detaches from owner and destroys itself.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	FixedJoint attachmentJoint;
	public Transform forcePoint;
	public Transform grabPoint;
	public Character owner;
	Rigidbody body;
	public GameObject highlightObject;
	public float lifeTime = 20.0f;
	public bool isAttached { get; private set; }

	void Start()
	{
		body = GetComponent<Rigidbody>();
		if(!highlightObject)
		{
			highlightObject = new GameObject("Highlight");
			highlightObject.transform.parent = transform;
			highlightObject.transform.localPosition = Vector3.zero;
			highlightObject.transform.localRotation = Quaternion.identity;
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			for(int i = 0; i < renderers.Length; i++)
			{
				// Colliders, joints, bodies and weapon scripts are stripped from each copy, so it
				// only renders.
				Renderer copy = Instantiate(renderers[i]) as Renderer;
				copy.transform.parent = highlightObject.transform;
				copy.material = GameServices.instance.weaponPickupHighlightMaterial;
				foreach(Collider c in copy.GetComponentsInChildren<Collider>())
				{
					DestroyImmediate(c);
				}
				foreach(Joint j in copy.GetComponentsInChildren<Joint>())
				{
					DestroyImmediate(j);
				}
				foreach(Rigidbody rb in copy.GetComponentsInChildren<Rigidbody>())
				{
					DestroyImmediate(rb);
				}
				if(copy.GetComponent<Weapon>())
				{
					DestroyImmediate(copy.GetComponent<Weapon>());
				}
				if(copy.GetComponent<Weaponizer>())
				{
					DestroyImmediate(copy.GetComponent<Weaponizer>());
				}
				if(copy.GetComponent<LevelProp>())
				{
					DestroyImmediate(copy.GetComponent<LevelProp>());
				}
			}
		}
		OnPlayerHovering(false);
	}
	void Update()
	{
		if(isAttached)
		{
			highlightObject.SetActive(false);
			// owner must be set while attached, because it is used when lifeTime runs out.
			lifeTime -= Time.deltaTime;
			if(lifeTime <= 0)
			{
				owner.DetachWeapon(this);
				Destroy(this.gameObject);
			}
			return;
		}
	}
	public void AddForce(Vector3 f)
	{
		// VelocityChange ignores mass and is applied at forcePoint.
		body.AddForceAtPosition(f, forcePoint.position, ForceMode.VelocityChange);
	}
	public void OnPlayerHovering(bool state)
	{
		if(!isAttached && highlightObject)
		{
			highlightObject.SetActive(state);
		}
	}
	void FixedUpdate()
	{
		if(isAttached)
		{
			AddForce(Vector3.up * 0.1f);
			return;
		}
	}
	public bool Attach(Rigidbody target)
	{
		if(!isAttached)
		{
			// This catches a destroyed weapon object.
			if(!this) return false;
			transform.parent = target.transform;
			if(grabPoint)
			{
				grabPoint.parent = target.transform;
				transform.parent = grabPoint.transform;
				grabPoint.localPosition = new Vector3(-0.2f, 0f, 0f);
				grabPoint.localRotation = Quaternion.identity;
				transform.parent = target.transform;
				grabPoint.parent = transform;
			}
			else
			{
				transform.localPosition = new Vector3(-0.2f, 0f, 0f);
				transform.localRotation = Quaternion.identity;
			}
			attachmentJoint = gameObject.AddComponent<FixedJoint>();
			attachmentJoint.connectedBody = target;
			isAttached = true;
			// Once the joint exists the weapon is unparented, and the joint holds it to the
			// target.
			transform.parent = null;
			return true;
		}
		return false;
	}
	public void Detach()
	{
		if(isAttached)
		{
            if (attachmentJoint) Destroy(attachmentJoint);
			isAttached = false;
			owner = null;
		}
	}
}
