// Stand-in for the Unity engine: renderers, materials, textures, fonts and TextMesh as state holders (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat, Clamp }

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[1];
		[NonSerialized] bool instanced;

		public bool enabled { get; set; } = true;

		// The first access to material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					m_Materials[0] = m_Materials[0] != null ? (Material)m_Materials[0].CloneObject() : new Material();
					instanced = true;
				}
				return m_Materials[0];
			}
			set { m_Materials[0] = value; instanced = true; }
		}
		public Material sharedMaterial
		{
			get => m_Materials[0] ?? (m_Materials[0] = new Material());
			set => m_Materials[0] = value;
		}
		public Material[] materials
		{
			// Unity's materials getter gives this renderer its own copy of every material. Here
			// only the first slot is copied, through the material getter, and the other slots stay
			// shared.
			get { var m = material; return (Material[])m_Materials.Clone(); }
			set { m_Materials = value.Length > 0 ? (Material[])value.Clone() : new Material[1]; instanced = true; }
		}
		public Material[] sharedMaterials
		{
			get { var m = sharedMaterial; return (Material[])m_Materials.Clone(); }
			set { m_Materials = value.Length > 0 ? (Material[])value.Clone() : new Material[1]; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material() { }
		public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures); mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out var t) ? t : null;
		public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
		internal override Object CloneObject() { var m = new Material(this); return m; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	// Blank: no pixels.
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// Unlike Unity, which uses depth to set up a depth buffer, this stub ignores it and
		/// allocates nothing.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
	public class Flare : Object { }

	public class Font : Object
	{
		public Material material { get; set; }
		/// <summary>
		/// Unlike Unity, which renders the requested glyphs into the font texture, this stub does
		/// nothing.
		/// </summary>
		public void RequestCharactersInTexture(string characters, int size) { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public Font font { get; set; }
	}
}
