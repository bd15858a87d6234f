/*
 * Builds a cube of side 1 centred on the origin: six faces, each a quad rotated to face its normal
 * and pushed out half a unit, with UV corners taken from textureFrame. flipNormals reverses the
 * normals and positions so the faces point inward.
 */
using UnityEngine;

public class Cube : LevelMesh {
	static Vector3[] normals = 
	{
		Vector3.up,
		Vector3.down,
		Vector3.left,
		Vector3.right,
		Vector3.forward,
		Vector3.back
	};
	static Vector3[] face = 
	{
		new Vector3(-0.5f, 0.5f),
		new Vector3(0.5f, 0.5f),
		new Vector3(0.5f, -0.5f),
		new Vector3(-0.5f, -0.5f)
	};
	
	public bool flipNormals = false;
	
	/// <summary>
	/// Its corners are used directly as UVs, so the default gives coordinates from 0 to 32.
	/// </summary>
	public Rect textureFrame = new Rect(0, 0, 32f, 32f);
	
	protected override void UpdateMesh ()
	{
		mesh.BeginEditMesh();

		for(int i = 0; i < 6; i++)
		{
			// LookRotation maps local z onto the normal, so the xy corners in face lie in the face
			// plane.
			Quaternion rotation = Quaternion.LookRotation(normals[i] * (flipNormals ? -1 : 1));
			// The value returned by the first AddVertex is the base index for the quad's two
			// triangles.
			int initialCount = mesh.AddVertex(rotation * face[0] + normals[i] * 0.5f * (flipNormals ? -1 : 1), normals[i] * (flipNormals ? -1 : 1), new Vector2(textureFrame.xMin, textureFrame.yMin), color);
			mesh.AddVertex(rotation * face[1] + normals[i] * 0.5f * (flipNormals ? -1 : 1), normals[i] * (flipNormals ? -1 : 1), new Vector2(textureFrame.xMax, textureFrame.yMin), color);
			mesh.AddVertex(rotation * face[2] + normals[i] * 0.5f * (flipNormals ? -1 : 1), normals[i] * (flipNormals ? -1 : 1), new Vector2(textureFrame.xMax, textureFrame.yMax), color);
			mesh.AddVertex(rotation * face[3] + normals[i] * 0.5f * (flipNormals ? -1 : 1), normals[i] * (flipNormals ? -1 : 1), new Vector2(textureFrame.xMin, textureFrame.yMax), color);
			mesh.AddTriangles(new int[]{
			initialCount,
			initialCount + 3,
			initialCount + 2,
			initialCount,
			initialCount + 2,
			initialCount + 1
			});
		}
		if(flipNormals)
		{
			mesh.AddTriangles(new int[]{
			2,
			1,
			0,
			2,
			0,
			3
			});
		}
		else
		{
			mesh.AddTriangles(new int[]{
			0,
			3,
			2,
			0,
			2,
			1});
		}
		mesh.EndEditMesh();
	}
}
