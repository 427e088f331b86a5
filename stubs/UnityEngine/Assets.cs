// Stand-in for the Unity engine (UnityEngine.dll): art, sound, render and physics types. They hold their
// values and draw, play or simulate nothing (there is no renderer, sound device or physics engine).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// Takes the size from a PNG header (the pixels are not decoded).
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			return true;
		}
		/// A PNG signature and header with this texture's size (no pixel data).
		public byte[] EncodeToPNG()
		{
			var b = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
				0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
			for (int i = 0; i < 4; i++) { b[16 + i] = (byte)(width >> (24 - 8 * i)); b[20 + i] = (byte)(height >> (24 - 8 * i)); }
			return b;
		}
		public void Apply() { }
	}

	/// A blank sprite covers a whole 64x64 texture.
	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D(64, 64);
		public Rect rect = new Rect(0, 0, 64, 64);
		public Rect textureRect = new Rect(0, 0, 64, 64);
		public Vector2 pivot = new Vector2(32, 32);
		public Vector2[] uv = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) };
		public float pixelsPerUnit = 100f;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class Font : Object { }
	public class RuntimeAnimatorController : Object { }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// Plays nothing: Play marks it playing until the clip's length has passed (a loop plays until Stop).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		bool playing;
		double startedAt;
		public bool isPlaying => playing && (loop || clip == null || Engine.now < startedAt + clip.length);
		public void Play() { playing = true; startedAt = Engine.now; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void UnPause() { playing = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float gravityScale = 1f, angularVelocity;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider?.gameObject;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public void Rebind() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public void Emit(int count) { }
	}
	public class MeshParticleEmitter : ParticleEmitter { }
}
