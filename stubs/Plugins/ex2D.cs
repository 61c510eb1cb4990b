// Stands in for the ex2D v1 sprite plug-in: sprites, atlases and helpers hold their state; nothing is drawn.
// Prefab JSON sets the serialized fields (atlas_, index_, color_, width_, height_, scale_, ...) or the settable properties.
using System.Collections.Generic;
using UnityEngine;

// A namespace from another assembly is visible only through a type in it, hence the marker classes.
namespace ex2D { static class Namespace { } }

public class exPlane : MonoBehaviour
{
	[SerializeField] protected Camera renderCamera_;
	[SerializeField] protected Vector2 offset_;
	public Camera renderCamera { get { return renderCamera_; } set { renderCamera_ = value; } }
	public Vector2 offset { get { return offset_; } set { offset_ = value; } }
}

public class exSpriteBase : exPlane
{
	[SerializeField] protected Vector2 scale_ = Vector2.one;
	[SerializeField] protected Vector2 shear_;
	public Vector2 scale { get { return scale_; } set { scale_ = value; } }
	public Vector2 shear { get { return shear_; } set { shear_ = value; } }

	// ex2D rebuilds the mesh from the state here; with no mesh the state itself is the result.
	public virtual void Commit() { }

	// The atlas, or a blank one (like missing art) when the prefab names none; the name of a sprite index in it.
	protected static exAtlas AtlasOrBlank(ref exAtlas atlas) { return atlas ?? (atlas = new exAtlas()); }
	protected static string NameIn(exAtlas atlas, int index) { return atlas != null && index >= 0 && index < atlas.names.Count ? atlas.names[index] : null; }
}

public class exSprite : exSpriteBase
{
	[SerializeField] protected exAtlas atlas_;
	[SerializeField] protected int index_ = -1;
	[SerializeField] protected Color color_ = Color.white;
	[SerializeField] protected float width_, height_;
	public exAtlas atlas { get { return AtlasOrBlank(ref atlas_); } }
	public string spriteName { get { return NameIn(atlas_, index_); } }
	public Color color { get { return color_; } set { color_ = value; } }
	public float width { get { return width_; } set { width_ = value; } }
	public float height { get { return height_; } set { height_ = value; } }

	public void SetSprite(exAtlas _atlas, int _index, bool _changeDefaultAnimSprite = false) { atlas_ = _atlas; index_ = _index; }
}

public class exSpriteBorder : exSpriteBase
{
	[SerializeField] protected exGUIBorder border_;
	[SerializeField] protected exAtlas atlas_;
	[SerializeField] protected int index_ = -1;
	[SerializeField] protected Color color_ = Color.white;
	[SerializeField] protected float width_, height_;
	public exAtlas atlas { get { return AtlasOrBlank(ref atlas_); } }
	public string spriteName { get { return NameIn(atlas_, index_); } }
	public Color color { get { return color_; } set { color_ = value; } }
	public float width { get { return width_; } set { width_ = value; } }
	public float height { get { return height_; } set { height_ = value; } }

	public void SetBorder(exGUIBorder _border, exAtlas _atlas, int _index) { border_ = _border; atlas_ = _atlas; index_ = _index; }
}

public class exSpriteFont : exSpriteBase
{
	[SerializeField] protected Color topColor_ = Color.white, botColor_ = Color.white;
	public Color topColor { get { return topColor_; } set { topColor_ = value; } }
	public Color botColor { get { return botColor_; } set { botColor_ = value; } }
}

// Plays the sprite's frame animation; here it records whether the default one plays.
public class exSpriteAnimation : MonoBehaviour
{
	[SerializeField] protected bool playing_;
	public void PlayDefault() { playing_ = true; }
	public void Stop() { playing_ = false; }
}

// A texture atlas: the names of its sprites, in index order, and its material.
public class exAtlas : ScriptableObject
{
	public List<string> names = new List<string>();
	public Material material;
	public int GetIndexByName(string _name) { return names.IndexOf(_name); }
}

public class exGUIBorder : ScriptableObject { }

// Places its object at a viewport position; here it holds the horizontal one.
public class exViewportPosition : MonoBehaviour
{
	[SerializeField] protected float x_;
	public float x { get { return x_; } set { x_ = value; } }
}
