/*
 * Collects vertices and triangle indices between BeginEditMesh and EndEditMesh, then writes them
 * into a Mesh this component creates in Awake. Calls must go BeginEditMesh, then AddVertex and
 * AddTriangles, then EndEditMesh. Each BeginEditMesh replaces the buffers. EndEditMesh can turn
 * texcoords given in pixels into UVs, and BuildMesh applies scale and the material. The buffers
 * stay filled after the build, so other code can read them back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MeshGenerator{
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	[ExecuteInEditMode]
	public class ProceduralMesh : MonoBehaviour {
		[SerializeField]
		Mesh mesh;
		public Material material;

		/// <summary>
		/// Set only between BeginEditMesh and EndEditMesh. AddVertex refuses to run outside that
		/// window, and a repeated BeginEditMesh cannot wipe buffers in mid-edit.
		/// </summary>
		private bool isEditingMeshData = false;

		[System.Serializable]
		public class Vertex {
			[SerializeField]
			public Vector3 position;
			[SerializeField]
			public Vector3 normal;
			[SerializeField]
			public Vector2 texCoord;
			[SerializeField]
			public Color color;
			[SerializeField]
			public Vector4 tangent;

			public Vertex() {
				this.position = Vector3.zero;
				this.normal = Vector3.forward;
				this.texCoord = Vector2.zero;
				this.color = Color.white;
				this.tangent = Vector4.zero;
			}
			
			public Vertex(Vector3 position, Vector3 normal, Vector2 texcoord, Color color) {
				this.position = position;
				// Normalized on storage. A zero normal stays zero.
				this.normal = normal.normalized;
				this.texCoord = texcoord;
				this.color = color;
				this.tangent = Vector4.zero;
			}
			
			public Vertex(Vector3 position, Vector3 normal, Vector2 texcoord, Color color, Vector4 tangent) {
				this.position = position;
				this.normal = normal.normalized;
				this.texCoord = texcoord;
				this.color = color;
				this.tangent = tangent;
			}
		}
		
		/// <summary>
		/// Null until the first BeginEditMesh. These lists are read directly by the combiner.
		/// </summary>
		internal List<Vertex> vertexBuf;
		internal List<int> indexBuf;

		private MeshFilter mf;
		private MeshRenderer mr;
		public bool useInstancedMaterial = false;

		public Vector3 pivot = Vector3.zero;
		public Vector3 scale = Vector3.one;

		public bool useTexcoordsAsActualSize = true;

		public bool useInstancedMesh = true;

		/// <summary>
		/// Any mesh already on the filter is dropped and a new Mesh is created. Each instance
		/// therefore writes to its own Mesh, never to a shared asset.
		/// </summary>
		void Awake () {
			mf = GetComponent<MeshFilter>();
			mr = GetComponent<MeshRenderer>();

			if(null != mf.sharedMesh){
				mf.sharedMesh = null;	
			}

			mesh = new Mesh();
			mf.sharedMesh = mesh;
		}

		public void BeginEditMesh() {
			if(isEditingMeshData){
				return ;
			}

			vertexBuf = new List<Vertex>();
			indexBuf = new List<int>();

			isEditingMeshData = true;		
		}

		/// <summary>
		/// Returns the new vertex's index for use in AddTriangles. When not editing, it logs an
		/// error, adds nothing and returns 0.
		/// </summary>
		public int AddVertex(Vector3 position, Vector3 normal, Vector2 texcoord, Color color) {
			if(!isEditingMeshData) {
				Debug.LogError("ProceduralMesh: Call BeginEditMesh() prior to adding vertices to avoid weird stuff from happening");
				return 0;
			}

			Vertex v = new Vertex(ApplyPivot(position), normal, texcoord, color);
			vertexBuf.Add(v);
			return vertexBuf.Count-1;
		}
	
		public int AddVertex(Vector3 position, Vector3 normal, Vector2 texcoord, Color color, Vector4 tangent) {
			if(!isEditingMeshData) {
				Debug.LogError("ProceduralMesh: Call BeginEditMesh() prior to adding vertices to avoid weird stuff from happening");
				return 0;
			}

			Vertex v = new Vertex(ApplyPivot(position), normal, texcoord, color, tangent);
			vertexBuf.Add(v);
			return vertexBuf.Count-1;
		}
		
		/// <summary>
		/// The texcoord is the position's x and y times the scales, taken before the pivot:
		/// position (2,3,0) with scales 0.5 and 1 gives (1,3).
		/// </summary>
		public int AddVertex(Vector3 position, Vector3 normal, float textureXScale, float textureYScale, Color color, Vector4 tangent) {
			if(!isEditingMeshData) {
				Debug.LogError ("ProceduralMesh: Call BeginEditMesh() prior to adding vertices to avoid weird stuff from happening");
				return 0;
			}

			Vector2 scaledPosition = new Vector2(position.x*textureXScale, position.y*textureYScale);

			Vertex v = new Vertex(ApplyPivot(position), normal, scaledPosition, color, tangent);
			vertexBuf.Add(v);
			return vertexBuf.Count-1;
		}
		
		/// <summary>
		/// An index count not divisible by three is logged, but the indices are still appended.
		/// </summary>
		public void AddTriangles(params int[] indices) {
			if(indices.Length % 3 != 0) {
				Debug.LogError("ProceduralMesh: Trying to add triangles: index array has invalid number of indices");
			}
			indexBuf.AddRange(indices);
		}
		
		/// <summary>
		/// Indices are given relative to offset: offset 8 with 0,1,2 stores 8,9,10.
		/// </summary>
		public void AddTrianglesOffset(int offset, params int[] indices) {
			if(indices.Length % 3 != 0) {
				Debug.LogError("ProceduralMesh: Trying to add triangles: index array has invalid number of indices");
			}
			for(int i=0; i<indices.Length; i++){
				indexBuf.Add(offset + indices[i]);
			}
		}
		
		/// <summary>
		/// Divides by the texture's pixel size and flips v. On a 256x128 texture, (64,32) becomes
		/// (0.25, 0.75). Without a material or main texture, the texcoords are left as given.
		/// </summary>
		private void MatchTexcoordsToTextureSize () {
			if(material && material.mainTexture){
				for (int i=0; i < vertexBuf.Count; i++) {
					vertexBuf[i].texCoord = new Vector2(vertexBuf[i].texCoord.x/material.mainTexture.width, 1.0f - vertexBuf[i].texCoord.y/material.mainTexture.height);		
				}
			}
		}

		public void EndEditMesh() {
			if(!isEditingMeshData) {
				return;
			}
			isEditingMeshData = false;
			
			if (useTexcoordsAsActualSize) {
				MatchTexcoordsToTextureSize();
			}

			BuildMesh();
		}
		
		/// <summary>
		/// useInstancedMaterial assigns through renderer.material, which gives this renderer its
		/// own copy. Otherwise the material asset itself is shared.
		/// </summary>
		private void BuildMesh() {
			if(material){
				if( useInstancedMaterial){
					mr.material = material;
				} else {
					mr.sharedMaterial = material;
				}
			}
			
			Vector3[] vertices = new Vector3[vertexBuf.Count];
			Vector3[] normals = new Vector3[vertexBuf.Count];
			Vector2[] texcoords = new Vector2[vertexBuf.Count];
			Color[] colors = new Color[vertexBuf.Count];
			Vector4[] tangents = new Vector4[vertexBuf.Count];

			for(int i=0; i<vertexBuf.Count; i++) {
				// Scale is applied here at build time, while the pivot was applied when each
				// vertex was added. With scale (2,1,1), (1,1,0) becomes (2,1,0).
				vertices[i] = MulV3(scale,vertexBuf[i].position);
				normals[i] = vertexBuf[i].normal;
				texcoords[i] = vertexBuf[i].texCoord;
				colors[i] = vertexBuf[i].color;
				tangents[i] = vertexBuf[i].tangent;
			}
			
			// Cleared first, so the old triangles never index past a smaller new vertex array.
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = texcoords;
			mesh.colors = colors;
			mesh.tangents = tangents;
			mesh.triangles = indexBuf.ToArray();
			
			mesh.RecalculateBounds();
			
			mf.sharedMesh = mesh;
		}

		/// <summary>
		/// Component-wise product. l is a struct copy, so the caller's vector is unchanged.
		/// </summary>
		public static Vector3 MulV3(Vector3 l, Vector3 r){
			l.x *= r.x;
			l.y *= r.y;
			l.z *= r.z;
			return l;
		}
		
		/// <summary>
		/// Shifts by minus half the pivot: pivot (2,0,0) moves (1,0,0) to (0,0,0).
		/// </summary>
		protected Vector3 ApplyPivot(Vector3 v) {
			return new Vector3(v.x + pivot.x * -0.5f, v.y + pivot.y * -0.5f, v.z + pivot.z * -0.5f);
		}
		
	}
	
}
