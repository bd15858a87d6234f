/*
 * Copies five lighting and fog shader properties from source to target. Other properties on target
 * keep their values.
 */
using UnityEngine;

public class MaterialUtility  {
	public static void CopyMaterialParameters(Material source, Material target) {
		target.SetTexture("_BRDFTex", source.GetTexture("_BRDFTex"));
		target.SetVector("_LightOffset", source.GetVector("_LightOffset"));
		target.SetFloat("_Fog", source.GetFloat("_Fog"));
		target.SetColor("_FogColor", source.GetColor("_FogColor"));
		target.SetVector("_LightDir", source.GetVector("_LightDir"));
	}
}
