// Stand-in for Unity's audio, camera, textures, sprites, animator, colliders and renderer (UnityEngine).
// Not rebuilt: no sound is heard and nothing is drawn. A clip is read from a WAV file's header, Camera.Render
// leaves its target blank, and EncodeToPNG writes a real PNG of the texture's pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; }

		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		/// <summary>A clip named after its WAV file, its length taken from the header: data bytes over bytes a second.</summary>
		internal static AudioClip FromWav(string path)
		{
			var bytes = File.ReadAllBytes(path);
			int byteRate = 0, dataSize = 0;
			for (int at = 12; at + 8 <= bytes.Length; at += 8 + BitConverter.ToInt32(bytes, at + 4))
			{
				string id = Encoding.ASCII.GetString(bytes, at, 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(bytes, at + 16);
				if (id == "data") dataSize = BitConverter.ToInt32(bytes, at + 4);
			}
			return new AudioClip(Path.GetFileNameWithoutExtension(path), byteRate > 0 ? (float)dataSize / byteRate : 0f);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float pitch = 1f, volume = 1f, spatialBlend = 1f;
		/// <summary>What PlayOneShot played, in order.</summary>
		public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip oneShot) => playedOneShots.Add(oneShot);
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Resources
	{
		/// <summary>The clips in dataPath/Resources/path.</summary>
		public static Object[] LoadAll(string path)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(folder)) return new Object[0];
			return Directory.GetFiles(folder, "*.wav").OrderBy(f => f).Select(AudioClip.FromWav).ToArray<Object>();
		}
	}

	public class Sprite : Object { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetInteger(string name, int value) => integers[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class CapsuleCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public enum TextureFormat { RGB24 }

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public readonly int width, height;
		internal readonly byte[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float aspect = 16f / 9f;

		/// <summary>The first live camera tagged MainCamera.</summary>
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

		/// <summary>Nothing is drawn here: the target is left blank.</summary>
		public void Render()
		{
			if (targetTexture) Array.Clear(targetTexture.pixels);
		}
	}

	public class Texture2D : Object
	{
		public readonly int width, height;
		readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>Copies a block of RenderTexture.active into this texture at destX, destY.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var from = RenderTexture.active;
			int w = Math.Min((int)source.width, width - destX), h = Math.Min((int)source.height, height - destY);
			for (int row = 0; row < h; row++)
				Array.Copy(from.pixels, (((int)source.y + row) * from.width + (int)source.x) * 3, pixels, ((destY + row) * width + destX) * 3, w * 3);
		}

		/// <summary>An 8-bit RGB PNG of the pixels, the top row first.</summary>
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			header.Write(BigEndian(width));
			header.Write(BigEndian(height));
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				for (int row = height - 1; row >= 0; row--)
				{
					z.WriteByte(0);
					z.Write(pixels, row * width * 3, width * 3);
				}
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

		static void Chunk(Stream png, string type, byte[] body)
		{
			var typed = Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
			png.Write(BigEndian(body.Length));
			png.Write(typed);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			png.Write(BigEndian((int)~crc));
		}
	}
}
