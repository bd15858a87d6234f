/*
 * At Start, copies the current level's lighting and fog parameters onto the shared materials of
 * every child renderer.
 */
using UnityEngine;

public class LevelProp : MonoBehaviour {

	void Start () {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		Material baseMat = Level.Current.baseMaterial;
		
		for(int i=0; i<renderers.Length; i++){
			MaterialUtility.CopyMaterialParameters(baseMat, renderers[i].sharedMaterial);
		}
	}
	
	void Update () {
	}

}
