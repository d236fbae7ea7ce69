using UnityEngine;

// Texture map object used throughout this project
// Contains collection of basic info about texture object references
public class TextureMapG {
	protected Texture texture;
	/// <summary>
	/// Texture reference from Unity library.
	/// </summary>
	public Texture Texture {
		get { return texture; }
		set { texture = value; }
	}
	
	protected Rect texSource;
	/// <summary>
	/// Texture UV source sub rect. NOT the uvRect.
	/// </summary>
	public Rect Source {
		get { return texSource; }
		set { texSource = value; }
	}
	
	// Tag name for texture map
	protected string tag;
	/// <summary>
	/// Texture name used in this project
	/// </summary>
	public string Name {
		get { return tag; }
		set { tag = value; }
	}
	
	public TextureMapG () {
		texture = null;
		tag = "Default";
		texSource = new Rect();
	}
	
	public TextureMapG(Texture tex) {
		Texture = tex;
		tag = "Default";
		// Source spans the whole texture in pixels. Example: a 256 by 128 texture gives [0, 0,
		// 256, 128]. tex must not be null.
		texSource = new Rect(0.0f, 0.0f, tex.width, tex.height);
	}
	
	/// <summary>
	/// Used in batch function to determin one-pass 
	/// op. 
	/// </summary>
	/// <returns>
	/// <c>true</c> if <c>a</c> shares texture <c>b</c>; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='a'>
	/// A.
	/// </param>
	/// <param name='b'>
	/// B.
	/// </param>
	public static bool UseSameTexture(TextureMapG a, TextureMapG b) {
		// Compares by texture name, not reference, so distinct textures sharing a name count as
		// the same; both textures must be non-null.
		return a.Texture.name.Equals(b.Texture.name);
	}
	
	public override string ToString ()
	{
		return "Map name: " + tag + ". Texture name: " + 
			(texture == null ? "null" : texture.name) + ". Source: [" + 
				texSource.x + ", " + texSource.y + ", " + texSource.width + ", " + texSource.height + "]";
	}
}
