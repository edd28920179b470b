// Stands in for the engine's animation, sound, particle, texture, material, physics, camera and asset-bundle
// types: they keep the state the code sets and reads back; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Motion : Object { }

	public class AnimationClip : Motion
	{
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		internal double start_ = double.NegativeInfinity;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 1f; } }
		internal bool playing { get { return (Engine.time_ - start_) * Math.Abs(speed) < length || speed == 0 && start_ > double.NegativeInfinity; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		[NonSerialized] Dictionary<string, AnimationState> states_ = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState current_;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states_.TryGetValue(name, out s))
				{
					// An unknown name gets a new state and a new clip here, so the indexer never
					// gives null; Unity returns null for a name it has no clip for.
					AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
					states_[name] = s = new AnimationState { name = name, clip = c };
				}
				return s;
			}
		}
		public void AddClip(AnimationClip c, string newName) { states_[newName] = new AnimationState { name = newName, clip = c }; }
		public bool Play() { return clip != null ? Play(clip.name) : current_ != null && Play(current_.name); }
		public bool Play(string name)
		{
			Stop();
			current_ = this[name];
			current_.start_ = Engine.time_;
			return true;
		}
		public void Stop() { if (current_ != null) current_.start_ = double.NegativeInfinity; }
		public bool IsPlaying(string name) { return current_ != null && current_.name == name && current_.playing; }
	}

	public struct AnimatorStateInfo
	{
		internal string name_;
		internal float time_;
		/// <summary>
		/// Fixed at one second in this stub, whatever the state; Unity gives the state's real
		/// length.
		/// </summary>
		public float length { get { return 1f; } }
		public float normalizedTime { get { return time_; } }
		public bool IsName(string name) { return name == name_ || name == "Base Layer." + name_; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, int> ints_ = new Dictionary<string, int>();
		[NonSerialized] string state_ = "";
		[NonSerialized] double start_;
		public float speed { get; set; } = 1f;
		public void SetInteger(string name, int value) { ints_[name] = value; }
		public void Play(string stateName) { Play(stateName, -1); }
		public void Play(string stateName, int layer) { state_ = stateName; start_ = Engine.time_; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { name_ = state_, time_ = (float)((Engine.time_ - start_) * speed) };
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioBehaviour : Behaviour { }

	public class AudioSource : AudioBehaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		[NonSerialized] double start_ = double.NegativeInfinity;
		public bool isPlaying { get { return clip != null && (loop ? start_ > double.NegativeInfinity : Engine.time_ - start_ < clip.length); } }
		public void Play() { start_ = Engine.time_; }
	}

	public class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		[NonSerialized] bool playing_;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing_ = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing_ = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing_ = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing_ = false; }
		/// <summary>
		/// Does nothing here; Unity removes the particles already emitted.
		/// </summary>
		public void Clear() { }
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, float> floats_ = new Dictionary<string, float>();
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; } = 3000;
		public void SetFloat(string name, float value) { floats_[name] = value; }
	}

	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		// A 1x1 PNG and an 8x8 grey baseline JPEG: the smallest well-formed images.
		static readonly byte[] png_ = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		static readonly byte[] jpg_ = Jpeg();
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// Always the same 1x1 image whatever the size or pixels, unlike Unity, which encodes the
		/// texture's own pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return (byte[])png_.Clone(); }
		public byte[] EncodeToJPG() { return (byte[])jpg_.Clone(); }
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			// Any non-empty data is accepted and true returned, where Unity returns false for data
			// it cannot decode; only a PNG header updates the size, read big-endian from its width
			// and height fields.
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			return true;
		}
		static byte[] Jpeg()
		{
			List<byte> b = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0x00, 0x43, 0x00 };
			for (int i = 0; i < 64; ++i) b.Add(1);
			b.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x08, 0x00, 0x08, 0x01, 0x01, 0x11, 0x00 });
			for (int tc = 0; tc < 2; ++tc)
			{
				b.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, (byte)(tc << 4), 0x01 });
				for (int i = 0; i < 15; ++i) b.Add(0);
				b.Add(0);
			}
			b.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00, 0x3F, 0xFF, 0xD9 });
			return b.ToArray();
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public class Renderer : Component
	{
		[NonSerialized] Material material_;
		public Material sharedMaterial { get; set; }
		public Material material
		{
			get
			{
				Material s = sharedMaterial;
				if (material_ == null) material_ = s == null ? new Material() : new Material { name = s.name + " (Instance)", mainTexture = s.mainTexture, mainTextureOffset = s.mainTextureOffset, renderQueue = s.renderQueue };
				return material_;
			}
			set { material_ = value; }
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public class Collider2D : Behaviour { }

	// Moved by its velocity each frame before Update, as the physics step does; the code sets no gravity
	// scale on a body, so no gravity pulls it.
	public class Rigidbody2D : Component
	{
		static readonly List<Rigidbody2D> bodies_ = new List<Rigidbody2D>();
		public Rigidbody2D() { bodies_.Add(this); }
		public Vector2 velocity { get; set; }

		internal static void Step(float dt)
		{
			bodies_.RemoveAll(b => b.destroyed_ || b.gameObject_ == null || b.gameObject_.destroyed_);
			foreach (Rigidbody2D b in bodies_.ToArray())
				if (b.gameObject_.alive) b.transform.position += new Vector3(b.velocity.x, b.velocity.y, 0f) * dt;
		}
	}

	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public void Render() { }
		/// <summary>
		/// Returns the point unchanged; Unity projects it through the camera into pixel
		/// coordinates.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class AssetBundle : Object
	{
		// Bundles carry art only; an image asked from one is a blank PNG.
		public static AssetBundle CreateFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path) } : null; }
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = binary == null ? null : new AssetBundle() }; }
		public Object mainAsset { get { return null; } }
		/// <summary>
		/// Whatever the name, a text asset holding a blank PNG is returned, where Unity gives null
		/// for an asset the bundle lacks.
		/// </summary>
		public Object Load(string name) { return new TextAsset(new Texture2D().EncodeToPNG()) { name = name }; }
		public Object Load(string name, Type type) { return typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object) ? Load(name) : Resources.Load(name, type); }
		public void Unload(bool unloadAllLoadedObjects) { destroyed_ = true; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
