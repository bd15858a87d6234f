/*
 * Builds one mesh from the child ProceduralMesh data, once, on the first LateUpdate during play.
 * Each included child's vertices are moved to world space, its indices are shifted past earlier
 * children's vertices, and the child object is then deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelMeshCombiner : MonoBehaviour {

	bool isCombined = false;
	/// <summary>
	/// Texture width that leaves texcoords unchanged: a 2048-wide base texture gives a multiplier
	/// of 2048/1024 = 2.
	/// </summary>
	public float referenceTextureSize = 1024;
	void Start () {
	
	}

	/// <summary>
	/// The isCombined flag makes the combine run one time. Edit mode never triggers it.
	/// </summary>
	void LateUpdate () {
		if(Application.isPlaying && !isCombined){
			Combine();
			isCombined = true;
		}
	}

	public void Combine(){
		LevelMesh[] meshes = GetComponentsInChildren<LevelMesh>();
		MeshGenerator.ProceduralMesh mergedMesh = gameObject.AddComponent<MeshGenerator.ProceduralMesh>();
		mergedMesh.material = GetComponent<Level>().baseMaterial;
		mergedMesh.BeginEditMesh();
		// This is only read in EndEditMesh, so setting it after BeginEditMesh still stops the
		// pixel-to-UV division. Copied texcoords are scaled below instead.
		mergedMesh.useTexcoordsAsActualSize = false;
		
		float multiplier = mergedMesh.material.mainTexture.width/referenceTextureSize;
		
		int vertexOffset = 0;
		List<int> indices = new List<int>();

		foreach (LevelMesh mesh in meshes) {
			if (mesh.ignoreInCombine) {
				continue;
			}
			MeshGenerator.ProceduralMesh pMesh = mesh.GetComponent<MeshGenerator.ProceduralMesh>();
			if( !pMesh )
				continue;
			
			for(int i=0; i<pMesh.vertexBuf.Count; i++){
				// Positions are scaled component-wise by the LevelMesh's scale and then taken to
				// world space through that object's transform.
				mergedMesh.AddVertex(
					mesh.transform.TransformPoint(MeshGenerator.ProceduralMesh.MulV3(pMesh.vertexBuf[i].position, mesh.scale)),
					 pMesh.vertexBuf[i].normal,
					 pMesh.vertexBuf[i].texCoord * multiplier,
					 pMesh.vertexBuf[i].color
				);
			}

			for(int i=0;i<pMesh.indexBuf.Count;i++) {
				// The shift keeps indices valid in the merged buffer: if the first child added 4
				// vertices, the second child's index 0 becomes 4.
				indices.Add (vertexOffset + pMesh.indexBuf[i]);
			}

			// Deactivated children stop rendering, so the geometry is not drawn twice.
			mesh.gameObject.SetActive(false);
			vertexOffset += pMesh.vertexBuf.Count;
		}
		
		mergedMesh.AddTriangles(indices.ToArray());
		mergedMesh.EndEditMesh();
		System.GC.Collect();
	}
}
