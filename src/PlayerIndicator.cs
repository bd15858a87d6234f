/*
 * Creates a flat, player-colored square marker at start and lets it trail the player across the
 * ground plane.
 */
using UnityEngine;

public class PlayerIndicator : MonoBehaviour {

	public static Color[] playerColors = { Color.red, Color.blue, Color.green, Color.yellow};

	GameObject markerObject;

	float markerHeight = 0.52f;
	float markerScale = 0.5f;
	public int playerIndex;
	public Material material;

	// Use this for initialization
	void Start () {

		markerObject = new GameObject("Marker");
		MeshGenerator.ProceduralMesh marker = markerObject.AddComponent<MeshGenerator.ProceduralMesh>();
		marker.material = material;
		marker.useTexcoordsAsActualSize = false;

		marker.BeginEditMesh();

		// A 1.5 by 1.5 square lying in the XZ plane; playerIndex must be 0 to 3 to index
		// playerColors.
		marker.AddVertex(new Vector3(-0.75f, 0, -0.75f), Vector3.up, new Vector2(1,0), playerColors[playerIndex]);
		marker.AddVertex(new Vector3(0.75f, 0, -0.75f), Vector3.up, new Vector2(1,1), playerColors[playerIndex]);
		marker.AddVertex(new Vector3(0.75f, 0, 0.75f), Vector3.up, new Vector2(0,1), playerColors[playerIndex]);
		marker.AddVertex(new Vector3(-0.75f, 0, 0.75f), Vector3.up, new Vector2(0,0), playerColors[playerIndex]);
		marker.AddTriangles(new int[] { 0, 2, 1, 0, 3, 2 });
		marker.EndEditMesh();
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame the marker covers a fraction deltaTime·5 of the remaining gap, about 8% at 60
		// fps, at the fixed marker height.
		markerObject.transform.position = Vector3.Lerp(markerObject.transform.position, new Vector3(transform.position.x, markerHeight, transform.position.z), Time.deltaTime * 5);
	}
}
