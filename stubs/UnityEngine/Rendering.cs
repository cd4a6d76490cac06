// Stand-ins for Unity's rendering types (Renderer, MeshRenderer, SpriteRenderer, Sprite, Texture,
// Texture2D, RenderTexture, ParticleSystem), written for this project; not Unity's code. Nothing is
// drawn: textures stay blank (EncodeToPNG writes a real, all-black PNG), particle systems play
// nothing, and renderers track whether some camera sees them, for OnBecameVisible and
// OnBecameInvisible.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		bool visible;
		static readonly HashSet<Renderer> seen = new HashSet<Renderer>();

		bool SeenBy(List<Camera> cameras)
		{
			if (!Simulation.IsOn(this))
				return false;
			Vector3 p = transform.position;
			foreach (Camera cam in cameras)
			{
				if ((cam.cullingMask & (1 << gameObject.layer)) == 0)
					continue;
				Vector3 v = cam.WorldToViewportPoint(p);
				if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= Camera.nearClipPlane && v.z <= Camera.farClipPlane)
					return true;
			}
			return false;
		}

		void SetVisible(bool value)
		{
			if (visible == value)
				return;
			visible = value;
			if (value)
				seen.Add(this);
			else
				seen.Remove(this);
			if (Simulation.IsLive(this))
				gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Once a frame: renderers that came into or left every camera's view are told so.</summary>
		internal static void UpdateVisibility()
		{
			Camera[] all = Camera.allCameras;
			List<Camera> cameras = new List<Camera>(all);
			HashSet<Renderer> renderers = new HashSet<Renderer>(Simulation.Live<Renderer>());
			renderers.UnionWith(seen);
			foreach (Renderer r in renderers)
				if (!r.destroyed)
					r.SetVisible(r.SeenBy(cameras));
			seen.RemoveWhere(r => r.destroyed);
		}

		internal static void ResetVisibility()
		{
			foreach (Renderer r in seen)
				r.visible = false;
			seen.Clear();
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite();
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat format;
		static uint[] crcTable;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		/// <summary>Nothing is ever rendered, so there is nothing to read: the texture stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>A PNG of the texture's size, all black (opaque where the format has alpha).</summary>
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, width), h = Math.Max(1, height);
			bool alpha = format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			byte[] row = new byte[1 + w * channels];
			if (alpha)
				for (int x = 0; x < w; x++)
					row[1 + x * 4 + 3] = 255;
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				for (int y = 0; y < h; y++)
					z.Write(row, 0, row.Length);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)w);
			BigEndian(header, 4, (uint)h);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] buffer, int at, uint value)
		{
			buffer[at] = (byte)(value >> 24);
			buffer[at + 1] = (byte)(value >> 16);
			buffer[at + 2] = (byte)(value >> 8);
			buffer[at + 3] = (byte)value;
		}

		/// <summary>Length, type, data and the CRC-32 of type and data.</summary>
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				head[4 + i] = (byte)type[i];
			uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
			crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			BigEndian(tail, 0, crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte[] data, int start, int count)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			for (int i = start; i < start + count; i++)
				crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>Nothing is drawn, so there is nothing to emit.</summary>
	public class ParticleSystem : Component
	{
		[SerializeField] float m_EmissionRate = 10f;

		public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }

		public void Play()
		{
		}

		public void Stop(bool withChildren)
		{
		}
	}
}
