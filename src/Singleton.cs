/*
 * Keeps the first instance across scene loads and destroys the GameObject of any later one.
 */
using UnityEngine;

public class Singleton : MonoBehaviour {

	public static Singleton instance{
		get;
		protected set;
	}

	protected virtual void Awake() {

		if(instance){
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this);

	}
}
