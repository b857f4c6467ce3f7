/*
 * Creates the objects that every scene builder uses, with each helper building on Obj so that
 * naming, parenting, local position and the inactive flag are handled in one place. The renderer,
 * text, audio and collider helpers each add one component and return it, except Box, which returns
 * the object; this lets calls nest, as in Box(Sprite(...).gameObject). Wire then fills a script's
 * public fields by reflection from a dictionary keyed by name, so keys must match field names
 * exactly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>Makes a scene's objects in their plainest form: blank art, small colliders.</summary>
	static class Parts
	{
		public static GameObject Obj(string name, Transform parent, float x, float y, float z = 0, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParentKeepLocal(parent);
			// The position is set after parenting, so x, y and z are always local to the parent;
			// deactivation comes last, once the object is fully placed.
			go.transform.localPosition = new Vector3(x, y, z);
			if (!active) go.SetActive(false);
			return go;
		}

		public static SpriteRenderer Sprite(string name, Transform parent, float x, float y, float z = 0, bool active = true)
		{
			SpriteRenderer r = Obj(name, parent, x, y, z, active).AddComponent<SpriteRenderer>();
			// The sprite takes the object's name, so Host's show lists each sprite under the
			// object's own name.
			r.sprite = new Sprite(name);
			return r;
		}

		public static Renderer Quad(string name, Transform parent, float x, float y, float z, Color color, bool active = true)
		{
			Renderer r = Obj(name, parent, x, y, z, active).AddComponent<Renderer>();
			r.material.color = color;
			return r;
		}

		public static TextMesh Text(string name, Transform parent, float x, float y, string text = "", bool active = true)
		{
			TextMesh t = Obj(name, parent, x, y, 0, active).AddComponent<TextMesh>();
			t.text = text;
			t.characterSize = 0.1f;
			return t;
		}

		/// <summary>A tappable or touchable box, about 0.4 wide in the world whatever the scale.</summary>
		public static GameObject Box(GameObject go, int layer = 0, bool trigger = false, float size = 0.4f)
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			Vector3 s = go.transform.lossyScale;
			// The box is divided by the absolute world scale so that it covers `size` world units
			// on each axis; a zero axis would divide by zero, so it takes the raw size instead.
			// Example: a pack scaled 0.2 by 0.1538462 gets a box of 2 by about 2.6, which is 0.4
			// by 0.4 in the world. The scale is read at this point, so any scale set later is not
			// taken into account.
			box.size = new Vector2(s.x == 0 ? size : size / Math.Abs(s.x), s.y == 0 ? size : size / Math.Abs(s.y));
			box.isTrigger = trigger;
			// The layer is set on the whole object, so a later Box call on the same object
			// replaces it.
			go.layer = layer;
			return go;
		}

		public static AudioSource Audio(GameObject go, AudioClip clip = null)
		{
			AudioSource a = go.AddComponent<AudioSource>();
			a.clip = clip;
			return a;
		}

		public static Sprite[] Sprites(string name, int count)
		{
			Sprite[] s = new Sprite[count];
			// Names run from name0 to name(count-1); for example, Sprites("ghost", 6) gives ghost0
			// to ghost5.
			for (int i = 0; i < count; i++) s[i] = new Sprite(name + i);
			return s;
		}

		public static AudioClip[] Clips(string name, int count, float length = 1)
		{
			AudioClip[] c = new AudioClip[count];
			for (int i = 0; i < count; i++) c[i] = new AudioClip(name + i, length);
			return c;
		}

		public static Color[] Colors(int count)
		{
			Color[] c = new Color[count];
			// Each step lowers red by 0.1 and blue by 0.05: entry 0 is white and entry 7 is (0.3,
			// 1, 0.65, 1). Entries past index 10 get a negative red.
			for (int i = 0; i < count; i++) c[i] = new Color(1 - i * 0.1f, 1, 1 - i * 0.05f, 1);
			return c;
		}

		/// <summary>Sets each public field of the script whose name is a key of the parts.</summary>
		public static T Wire<T>(T script, Dictionary<string, object> parts) where T : Component
		{
			// Only public instance fields are considered. Keys without a matching field are
			// ignored, and fields without a key keep their value. A value of the wrong type makes
			// SetValue throw.
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object v;
				if (parts.TryGetValue(f.Name, out v)) f.SetValue(script, v);
			}
			return script;
		}

		static void SetParentKeepLocal(this Transform t, Transform parent)
		{
			// The local position is saved before the parent changes and put back afterwards, and
			// scale and rotation are reset, so a child's x, y and z stay relative to its parent
			// whatever the parent setter does.
			Vector3 p = t.localPosition;
			t.parent = parent;
			t.localPosition = p;
			t.localScale = Vector3.one;
			t.localRotation = Quaternion.identity;
		}
	}
}
