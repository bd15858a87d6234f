/*
 * Applies the saved graphics quality at Start, using the current level when none is saved, and
 * saves each level passed to SetQuality.
 */
using UnityEngine;

public class QualitySettingsSetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SetQuality(PlayerPrefs.GetInt("LANRATO_GRAPHICS_QUALITY", QualitySettings.GetQualityLevel()));
	}

	public void SetQuality(int level) {
		QualitySettings.SetQualityLevel(level, true);
		PlayerPrefs.SetInt("LANRATO_GRAPHICS_QUALITY", level);
		PlayerPrefs.Save();
	}

	public void Toggle() {
		gameObject.SetActive(!gameObject.activeSelf);
	}
}
