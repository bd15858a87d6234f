/*
 * Loads the Menu scene additively behind the splash while a second coroutine animates the loading
 * dots. The splash is destroyed half a second after loading completes, which also stops that
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {
	public Text loadingText;
	AsyncOperation loadOp;
	int dotCount = 1;

	// Use this for initialization
	IEnumerator Start () {
		StartCoroutine("UpdateLoadingText");
		loadOp = Application.LoadLevelAdditiveAsync("Menu");
		while (!loadOp.isDone) {
			yield return loadOp;
		}

		Destroy(this.gameObject, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (null != OutfitManager.instance) {
		}
	}

	IEnumerator UpdateLoadingText() {
		while(true) {
			// dotCount cycles through 0, 1 and 2, giving one to three dots.
			dotCount = (int) Mathf.Repeat(dotCount + 1, 3);
			loadingText.text = "LOADING";
			for (int i = 0; i < dotCount + 1; i++) {
				loadingText.text += ".";
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
}
