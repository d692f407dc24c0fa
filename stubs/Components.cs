// Stand-in for the engine's components: Renderer and Material, Collider, Rigidbody, ParticleSystem,
// TextMesh, AudioSource and AudioClip, Animator, Camera, and the textures. The renderer is a
// stand-in: nothing is drawn, and rendered pixels stay blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetColor(string prop, Color c) => colors[prop] = c;
		public Color GetColor(string prop) => colors.TryGetValue(prop, out Color c) ? c : new Color(0, 0, 0, 0);
		public void SetTextureOffset(string prop, Vector2 o) => offsets[prop] = o;
		public Vector2 GetTextureOffset(string prop) => offsets.TryGetValue(prop, out Vector2 o) ? o : new Vector2(0, 0);

		internal Material Copy()
		{
			var m = new Material { name = name };
			foreach (var p in colors) m.colors[p.Key] = p.Value;
			foreach (var p in offsets) m.offsets[p.Key] = p.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public Material material => mat ??= new Material();
	}

	/// <summary>A box of size 1 in its object's local space.</summary>
	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			// hitInfo stays default even on a hit, unlike Unity, which fills in the hit point,
			// normal and distance.
			hitInfo = default;
			if (!gameObject.InScene || !gameObject.activeInHierarchy) return false;
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 s = t.lossyScale;
			if (s.x == 0 || s.y == 0 || s.z == 0) return false;
			float near = 0, far = maxDistance;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (oo[i] < -0.5f || oo[i] > 0.5f) return false;
					continue;
				}
				float t1 = (-0.5f - oo[i]) / dd[i], t2 = (0.5f - oo[i]) / dd[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				// A ray that starts inside the box counts as a hit here, since near begins at 0;
				// Unity's Collider.Raycast does not detect a collider from inside it.
				if (near > far) return false;
			}
			return true;
		}

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = min * -1;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	/// <summary>
	/// Falls under gravity and moves and turns by its velocities when not kinematic. Its only
	/// contact is landing on the top of a solid collider that has no body, where it slides to rest.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		/// <param name="ground">the bounds of the solid colliders that have no body</param>
		internal void Step(float dt, List<(Vector3 min, Vector3 max)> ground)
		{
			Vector3 from = transform.position;
			velocity += new Vector3(0, -9.81f, 0) * dt;
			Vector3 to = from + velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0)
				transform.rotation = Quaternion.Mul(Quaternion.AngleAxis(w * dt * 180 / (float)Math.PI, angularVelocity), transform.rotation);
			foreach ((Vector3 min, Vector3 max) in ground)
			{
				if (to.x < min.x || to.x > max.x || to.z < min.z || to.z > max.z || to.y > max.y || from.y < max.y - 0.01f) continue;
				to.y = max.y;
				var slide = new Vector3(velocity.x, 0, velocity.z);
				float speed = slide.magnitude;
				velocity = slide * (speed > 0 ? Math.Max(0, speed - 6 * dt) / speed : 0);
				angularVelocity = angularVelocity * Math.Max(0, 1 - 3 * dt);
			}
			transform.position = to;
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		public Color color { get; set; }
	}

	public class AudioClip : Object
	{
		internal float length;

		/// <summary>For the host: a silent clip of a given length.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		internal float endTime = -1;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;

		public bool isPlaying => clip != null && Time.time < endTime;

		public void Play()
		{
			// The end time ignores pitch, unlike Unity, where a pitch of 2 plays a clip in half
			// its length.
			endTime = Time.time + (clip == null ? 0 : clip.length);
			Engine.played.Add(this);
		}
	}

	public class Animator : Behaviour
	{
		internal string state = "";

		public void Play(string stateName) => state = stateName;
	}

	/// <summary>Orthographic, looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (!go.InScene || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float half = Screen.height / 2f;
			Quaternion r = transform.rotation;
			Vector3 o = transform.position
				+ r.Rotate(new Vector3(1, 0, 0)) * ((p.x - Screen.width / 2f) / half * orthographicSize)
				+ r.Rotate(new Vector3(0, 1, 0)) * ((p.y - half) / half * orthographicSize);
			return new Ray(o, r.Rotate(new Vector3(0, 0, 1)));
		}

		/// <summary>Pixel position of a world point, and its depth in front of the camera.</summary>
		internal Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = transform.rotation.Inverse().Rotate(w - transform.position);
			float half = Screen.height / 2f;
			return new Vector3(Screen.width / 2f + l.x / orthographicSize * half, half + l.y / orthographicSize * half, l.z);
		}

		public void Render() { }
	}

	public class RenderTexture : Object
	{
		internal Color[] pixels;

		public RenderTexture(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		public int width { get; }
		public int height { get; }
		public static RenderTexture active { internal get; set; }
	}

	public class Texture2D : Object
	{
		readonly int width, height;
		readonly Color[] pixels;

		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			// With no active RenderTexture this stub throws, while Unity reads the pixels from the
			// screen.
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (sx < rt.width && sy < rt.height && dx < width && dy < height)
						pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
				}
		}

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float v in new[] { c.r, c.g, c.b, c.a })
						raw.WriteByte((byte)Math.Clamp((int)Math.Round(v * 255), 0, 255));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width);
			BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head);
			s.Write(data);
			uint crc = 0xffffffff;
			foreach (byte b in new ArraySegment<byte>(head, 4, 4)) crc = Crc(crc, b);
			foreach (byte b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			var ray = new Ray(origin, direction);
			foreach (Collider c in Engine.Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out _, maxDistance)) return true;
			return false;
		}
	}
}
