using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An ambient creature of a level; punches nearby shove every live one.
/// </summary>
public class AIBase : MonoBehaviour {

	static List<AIBase> instances = new List<AIBase>();

	void OnEnable()
	{
		instances.Add(this);
	}

	void OnDisable()
	{
		instances.Remove(this);
	}

	public static void ApplyGlobalImpulse(Vector3 position, float force, float radius)
	{
		foreach(AIBase creature in instances)
		{
			creature.GetComponent<Rigidbody>().AddExplosionForce(force, position, radius);
		}
	}
}
