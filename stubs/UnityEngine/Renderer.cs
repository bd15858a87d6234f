// Stand-in for the game engine (UnityEngine): renderers, mesh filters and meshes; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; }
		}

		/// <summary>The renderer's own copy of its shared material, made on first get (null without one).</summary>
		public Material material
		{
			get
			{
				if(shared != null && shared.owner != this)
				{
					shared = new Material(shared);
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public int[] triangles { get; set; } = new int[0];

		public void Clear()
		{
			vertices = normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			tangents = new Vector4[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
		}
	}
}
