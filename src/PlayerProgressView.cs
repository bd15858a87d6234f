using UnityEngine;
using UnityEngine.UI;

public class PlayerProgressView : MonoBehaviour {

	public Text levelLabel;
	public Image progressBar;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame; nothing pushes updates to it.
		levelLabel.text = PlayerLevel.instance.playerLevel.ToString();
		progressBar.fillAmount = PlayerLevel.instance.currentLevelProgress;
	}
}
