using UnityEngine;

/// <summary>
/// Base of the level's procedural meshes: at Start hands the level's material and the scale to
/// the ProceduralMesh, then has the subclass build the geometry.
/// </summary>
[RequireComponent(typeof(MeshGenerator.ProceduralMesh))]
public abstract class LevelMesh : MonoBehaviour
{
	protected MeshGenerator.ProceduralMesh mesh;
	public Color color = Color.white;
	public bool ignoreInCombine;
	public Vector3 scale = Vector3.one;

	void Start()
	{
		mesh = GetComponent<MeshGenerator.ProceduralMesh>();
		// The level this mesh belongs to, else the current one.
		Level level = null;
		for(Transform t = transform; t != null && !level; t = t.parent)
		{
			level = t.GetComponent<Level>();
		}
		mesh.material = level ? level.baseMaterial : Level.Current.baseMaterial;
		mesh.scale = scale;
		UpdateMesh();
	}

	protected abstract void UpdateMesh();
}
