// Stand-in for the Unity engine (UnityEngine.dll): art, sound, render and physics types. They hold their
// values and draw, play or simulate nothing (there is no renderer, sound device or physics engine).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }   // the host's blank assets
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
	}

	/// A blank sprite covers a whole 64x64 texture.
	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D(64, 64);
		public Rect rect = new Rect(0, 0, 64, 64);
		public Rect textureRect = new Rect(0, 0, 64, 64);
		public Vector2 pivot = new Vector2(32, 32);
		public Vector2[] uv = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) };
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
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
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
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
		public float volume = 1f;
		public bool loop;
		bool playing;
		double startedAt;
		public bool isPlaying => playing && (loop || clip == null || Engine.now < startedAt + clip.length);
		public void Play() { playing = true; startedAt = Engine.now; }
		public void Stop() { playing = false; }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
	}

	public class Collision2D { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public void Rebind() { }
	}

	public class ParticleEmitter : Component
	{
		public void Emit(int count) { }
	}
	public class MeshParticleEmitter : ParticleEmitter { }
}
