/*
 * Tracks loose weapons inside this trigger and lets a living, balanced owner pick one up with a
 * grabbing fist that holds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupCollector : MonoBehaviour {

	public Character owner;
	
	List<Weapon> availableWeapons = new List<Weapon>();

	void Update()
	{
		if(owner.stats.isAlive && availableWeapons.Count > 0 && owner.isBalanced)
		{
			// Walking backwards keeps indices valid after RemoveAt. The j < Count check guards the
			// second fist after the first one has removed entry j.
			for(int j = availableWeapons.Count - 1; j > -1; j--)
			{
				if(owner.stats.controllerType == CharacterInput.InputType.Human)
				{
					availableWeapons[j].OnPlayerHovering(true);
				}

				for(int i = 0; i < 2; i++)
				{
					if(owner.fists[i].grab && false == owner.fists[i].hasGrab && j < availableWeapons.Count && availableWeapons[j] != null)
					{
						if(availableWeapons[j].isAttached)
						{
							availableWeapons.RemoveAt(j);
						}
						else
						{
							if(availableWeapons.Count > 0)
							{
								owner.PickupWeapon(i, availableWeapons[j]);
								availableWeapons.RemoveAt(j);
							}
						}
					}
				}
			}
		}
	}

	void OnTriggerEnter (Collider pickupObj) {
		if(owner.stats.isAlive)
		{
			Weapon weapon = pickupObj.GetComponent<Weapon>();
			// Only weapons not already attached are queued; any that become attached later are
			// dropped from the list in Update.
			if (weapon && !weapon.isAttached)
			{
				availableWeapons.Add(weapon);		  
			}
		}
	}

	void OnTriggerExit(Collider pickupObj) {
		if(owner.stats.isAlive)
		{
			Weapon weapon = pickupObj.GetComponent<Weapon>();
			if (weapon)
			{
				availableWeapons.Remove(weapon);
				if(owner.stats.controllerType == CharacterInput.InputType.Human)
				{
					weapon.OnPlayerHovering(false);
				}
			}
		}
	}
}
