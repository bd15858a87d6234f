// Stand-in for the game engine (UnityEngine): textures with real pixels, never shown.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		/// <summary>A new texture is opaque white.</summary>
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			for(int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Color.white;
			}
		}

		/// <summary>Coordinates outside the texture read its nearest edge pixel.</summary>
		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		/// <summary>Row by row from the bottom, as GetPixel counts y.</summary>
		public void SetPixels(Color[] colors)
		{
			colors.CopyTo(pixels, 0);
		}

		public void Apply()
		{
		}
	}
}
