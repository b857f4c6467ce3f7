// Stand-in for the Unity engine (UnityEngine): transforms and the components the scripts use.
// They hold state; nothing is drawn, heard or simulated. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParentOnly(value);
				rotation = r;
				position = p;
				scale = parentTransform == null ? s : Divide(s, parentTransform.lossyScale);
			}
		}

		internal void SetParentOnly(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos); }
			set { localPos = parentTransform == null ? value : Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
		public void Rotate(float x, float y, float z) { localRot = localRot * Quaternion.Euler(x, y, z); }

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		Material ownMaterial = new Material();
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material material { get { return ownMaterial; } set { ownMaterial = value; } }
		internal override void Cloned() { ownMaterial = new Material { color = ownMaterial.color, mainTexture = ownMaterial.mainTexture }; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
		/// <summary>
		/// Rect, pivot and pixelsPerUnit are ignored in this stub, and the sprite only takes the
		/// texture's name, unlike Unity, which cuts that rect out of the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(texture.name); }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		float level = 1;
		internal float playedFor;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; internal set; }
		public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }

		// A source on an inactive object, or without a clip, plays nothing, as in Unity.
		public void Play()
		{
			if (clip == null || !gameObject.activeInHierarchy) return;
			isPlaying = true;
			playedFor = 0;
			Engine.Print("sound: " + clip.name);
		}
		/// <summary>
		/// The delay is ignored in this stub and the clip starts at once, unlike Unity, which
		/// starts it after that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }

		internal void Advance(float seconds)
		{
			if (!isPlaying) return;
			playedFor += seconds;
			if (playedFor < clip.length) return;
			if (loop) playedFor = 0;
			else isPlaying = false;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, int> integers = new Dictionary<string, int>();
		public string state { get; private set; }
		public void Play(string stateName) { state = stateName; }
		public void SetInteger(string id, int value) { integers[id] = value; }
		public int GetInteger(string id) { int v; return integers.TryGetValue(id, out v) ? v : 0; }
		internal override void Cloned() { integers = new Dictionary<string, int>(integers); }
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public int played { get; private set; }
		public void Play() { played++; }
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1;

		// Nothing is simulated: a force only changes the kept velocity.
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			float scale = mode == ForceMode2D.Impulse ? 1 / mass : Time.fixedDeltaTime / mass;
			velocity = velocity + force * scale;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);

		/// <summary>
		/// The box here ignores rotation and does not scale the offset, unlike Unity, where a box
		/// collider turns and scales with its transform.
		/// </summary>
		internal bool Contains(Vector2 point)
		{
			Vector3 c = transform.position + (Vector3)offset;
			Vector3 s = transform.lossyScale;
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			return hx > 0 && hy > 0 && Math.Abs(point.x - c.x) <= hx && Math.Abs(point.y - c.y) <= hy;
		}
	}

	public class Collision2D
	{
		public Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Any Camera found counts here, unlike Unity, which returns the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Engine.FindObjectOfType(typeof(Camera)); } }

		// The stand-in's screen is the world, one to one.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Physics2D
	{
		// The active collider holding the point that is nearest the camera (lowest z).
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					// Only box colliders are tested in this stub, unlike Unity, which tests every
					// kind of 2D collider.
					BoxCollider2D box = c as BoxCollider2D;
					if (box == null || box.destroyed || !box.enabled || !box.Contains(point)) continue;
					if (best == null || box.transform.position.z < best.transform.position.z) best = box;
				}
			}
			return best;
		}
	}
}
