// Stand-in of the game engine's renderers, materials, textures, sounds and particles: plain records, no output device (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds materials. Reading material gives this renderer its own copy of the shared material
	/// (made once and kept: sharedMaterial then returns that copy too).
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; }
		Material[] shared = new Material[1];
		bool[] own = new bool[1];

		public Renderer() { enabled = true; }

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])(value ?? new Material[0]).Clone(); own = new bool[shared.Length]; }
		}

		public Material material
		{
			get { if (shared.Length == 0) sharedMaterial = null; return Instance(0); }
			set { sharedMaterial = value; own[0] = true; }
		}

		Material Instance(int i)
		{
			if (!own[i])
			{
				Material source = shared[i];
				shared[i] = source == null ? new Material() : new Material(source) { name = source.name + " (Instance)" };
				own[i] = true;
			}
			return shared[i];
		}
	}

	/// <summary>Named colors, textures and texture offsets/scales; "_Color" and "_MainTex" are the main ones.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { name = "Default-Material"; }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
		public override string ToString() { return text; }
	}

	/// <summary>A sound; the host sets its length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>
	/// Plays nothing, but keeps the state the game reads: isPlaying is true after Play until Stop or
	/// until the clip's length has passed in real (unscaled) time, or for good when looping.
	/// lastPlayed and lastPlayedVolume record the last clip started by Play or PlayOneShot.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public bool loop { get; set; }
		[NonSerialized] public AudioClip lastPlayed;
		[NonSerialized] public float lastPlayedVolume;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		public AudioSource() { volume = 1f; pitch = 1f; }

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				float elapsed = Time.realtimeSinceStartup - startedAt;
				return loop || elapsed == 0f || elapsed < clip.length;
			}
		}

		public void Play()
		{
			playing = clip != null;
			startedAt = Time.realtimeSinceStartup;
			if (clip != null) { lastPlayed = clip; lastPlayedVolume = 1f; }
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) throw new ArgumentNullException("clip");
			lastPlayed = clip;
			lastPlayedVolume = volumeScale;
		}
	}

	public class AudioListener : Behaviour
	{
		static float masterVolume = 1f;
		/// <summary>The master volume (0..1); EngineHost.Reset sets it back to 1.</summary>
		public static float volume { get { return masterVolume; } set { masterVolume = value; } }
	}

	/// <summary>Emits nothing; isPlaying is true after Play until Stop (or duration of game time when not looping).</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; }
		public float duration { get; set; }
		public float emissionRate { get; set; }
		public bool loop { get; set; }
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		public ParticleSystem() { enableEmission = true; duration = 5f; emissionRate = 10f; loop = true; }

		public void Play() { playing = true; startedAt = Time.time; }
	}
}
