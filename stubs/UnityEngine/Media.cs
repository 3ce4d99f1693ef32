// Stand-in for Unity's rendering and sound components: Renderer, Material, Texture2D (pixels kept
// in memory, nothing drawn), TextMesh, AudioSource (nothing heard), AudioListener, Camera and the
// sprite and font types the scripts name.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.materials = (Material[])materials.Clone();
			return copy;
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		/// <summary>Writes a block; like Unity, refuses a block outside the texture or too few colors.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("SetPixels block " + x + "," + y + " " + blockWidth + "x" + blockHeight + " outside " + width + "x" + height);
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
		}

		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1f;
		public bool loop;
		/// <summary>Length of the placeholder clip in seconds; a looping source plays until stopped.</summary>
		public float length = 1f;
		bool playing;
		double startedAt;

		public void Play()
		{
			playing = true;
			startedAt = Engine.time;
		}

		public void Stop() { playing = false; }

		public bool isPlaying { get { return playing && (loop || Engine.time < startedAt + length); } }
	}

	public class AudioListener : Behaviour { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				foreach (GameObject o in Engine.objects)
					if (o.activeInHierarchy && o.GetComponent<Camera>() != null)
						return o.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>Orthographic: the screen's centre is the camera's position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unitsPerPixel = 2 * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
		}
	}

	public class Bounds
	{
		public Vector3 size;
	}

	public class Sprite : Object
	{
		public Bounds bounds = new Bounds();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Font : Object { }
}
