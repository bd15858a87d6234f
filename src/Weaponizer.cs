using UnityEngine;

/// <summary>
/// Turns a level prop with a Rigidbody and collider into a pick-up weapon.
/// </summary>
public class Weaponizer : MonoBehaviour {

	void Start()
	{
		if(!GetComponent<Weapon>())
		{
			Weapon weapon = gameObject.AddComponent<Weapon>();
			weapon.forcePoint = transform;
		}
	}
}
