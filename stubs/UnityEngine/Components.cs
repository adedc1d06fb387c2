// Stand-in for the Unity engine (not Unity's code): cameras, sprites, textures, sound and 2D physics.
// Drawing and sound only keep what they are given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera: screen pixels map to world units through its size.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 at = transform.position;
			float height = orthographicSize * 2f;
			float width = height * Screen.width / Screen.height;
			// Every camera is treated as orthographic, and its rotation and rect are ignored.
			// Unity uses all three.
			return new Vector3(at.x + (p.x / Screen.width - 0.5f) * width, at.y + (p.y / Screen.height - 0.5f) * height, at.z + p.z);
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Holds real pixels. There is no screen, so ReadPixels reads black.</summary>
	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}
		/// <summary>
		/// Coordinates outside the texture are not clamped or repeated by wrap mode, as Unity does.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) SetPixel(destX + x, destY + y, Color.black);
		}
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class AudioClip : Object { }

	/// <summary>Keeps its state; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float pitch = 1f;
		/// <summary>
		/// isPlaying stays true until Stop is called. In Unity it turns false when the clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}

	public class Animator : Behaviour { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal abstract bool Holds(Vector2 point);
		internal abstract bool Overlaps(Collider2D other);
		internal abstract void Bounds(out Vector2 min, out Vector2 max);
	}

	/// <summary>An axis-aligned box of size around its position plus offset.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;

		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector3 p = transform.position;
			// The transform's scale and rotation are ignored, while Unity's box follows both.
			min = new Vector2(p.x + offset.x - size.x / 2f, p.y + offset.y - size.y / 2f);
			max = new Vector2(p.x + offset.x + size.x / 2f, p.y + offset.y + size.y / 2f);
		}
		internal override bool Holds(Vector2 point)
		{
			Vector2 min, max;
			Bounds(out min, out max);
			return min.x <= point.x && point.x <= max.x && min.y <= point.y && point.y <= max.y;
		}
		internal override bool Overlaps(Collider2D other)
		{
			Vector2 a0, a1, b0, b1;
			Bounds(out a0, out a1);
			other.Bounds(out b0, out b1);
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
		}
	}

	public static class Physics2D
	{
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		static IEnumerable<Collider2D> Colliders()
		{
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Collider2D c in go.GetComponents<Collider2D>())
					if (c.enabled) yield return c;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point) { return Colliders().Where(c => c.Holds(point)).ToArray(); }
		public static Collider2D OverlapPoint(Vector2 point) { return Colliders().FirstOrDefault(c => c.Holds(point)); }

		/// <summary>Moves each body by its velocity, then sends trigger exit, then enter, between colliders that stopped or started overlapping.</summary>
		internal static void Simulate(float deltaTime)
		{
			// Bodies only move by their velocity, with no gravity or collision response, unlike
			// Unity's Rigidbody2D.
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Rigidbody2D body in go.GetComponents<Rigidbody2D>())
					body.transform.position = body.transform.position + new Vector3(body.velocity.x * deltaTime, body.velocity.y * deltaTime, 0f);
			Collider2D[] all = Colliders().ToArray();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].Overlaps(all[j])) now.Add(all[i].id < all[j].id ? Tuple.Create(all[i], all[j]) : Tuple.Create(all[j], all[i]));
			foreach (Tuple<Collider2D, Collider2D> pair in touching.Where(p => !now.Contains(p)).ToArray())
				if (pair.Item1 && pair.Item2) Tell(pair, "OnTriggerExit2D");
			foreach (Tuple<Collider2D, Collider2D> pair in now.Where(p => !touching.Contains(p)).ToArray()) Tell(pair, "OnTriggerEnter2D");
			touching = now;
		}

		static void Tell(Tuple<Collider2D, Collider2D> pair, string message)
		{
			foreach (MonoBehaviour m in pair.Item1.GetComponents<MonoBehaviour>()) if (m.isActiveAndEnabled) Host.Send(m, message, pair.Item2);
			foreach (MonoBehaviour m in pair.Item2.GetComponents<MonoBehaviour>()) if (m.isActiveAndEnabled) Host.Send(m, message, pair.Item1);
		}

		internal static void Forget() { touching.Clear(); }
	}
}
