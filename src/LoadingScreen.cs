using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads additively, so this screen stays until the new scene creates GameManager.instance.
		Application.LoadLevelAdditiveAsync(LevelManager.instance.levelToLoad);
	}
	
	// Update is called once per frame
	void Update () {
		if (null != GameManager.instance) {
			Destroy(this.gameObject, 0.5f);
		}
	}

	void OnDestroy() {
	}
}
