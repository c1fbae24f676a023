/*
 * Stand-in for Unity's object model: Object (a destroyed object counts as null), GameObject,
 * Component, Behaviour, MonoBehaviour with its messages found by name, and Transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }
		public HideFlags hideFlags { get; set; }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aLives = a, bLives = b;
			return aLives && bLives ? ReferenceEquals(a, b) : aLives == bLives;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void DestroyImmediate(Object o)
		{
			if (o) o.Destroy();
		}

		internal virtual void Destroy() { destroyed = true; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Player.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Changes only the flag and sends no OnEnable or OnDisable, unlike Unity, which sends them
		/// to the object's enabled scripts.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			// Calls no Awake or OnEnable, unlike Unity, which calls them inside AddComponent on an
			// active object.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public static GameObject Find(string name)
		{
			return Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>Calls the method of that name on each script of this object, with the value where it takes one.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
				script.Send(methodName, value);
		}

		internal override void Destroy()
		{
			base.Destroy();
			foreach (Component c in components) c.Destroy();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				// Only turning a script off sends a message; turning it on sends no OnEnable,
				// unlike Unity.
				bool turnedOff = isEnabled && !value;
				isEnabled = value;
				if (turnedOff && this is MonoBehaviour script && gameObject.activeInHierarchy)
					script.Send("OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started;

		internal void Send(string message, object value)
		{
			MethodInfo method = Find(GetType(), message);
			if (method == null) return;
			try
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + GetType().Name + "." + message + ")");
			}
		}

		private static MethodInfo Find(Type type, string message)
		{
			if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
			return messages[(type, message)] = found;
		}
	}

	public class Transform : Component
	{
		private readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		private Vector3 euler;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Vector3 localPosition { get; set; }

		public Vector3 position
		{
			// Adds the parent's position only and ignores its rotation and scale, unlike Unity,
			// where a rotated or scaled parent changes the child's world offset.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>Degrees, each kept in [0, 360).</summary>
		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Vector3 up { get { return Rotate(Vector3.up); } }

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }

		/// <summary>Turns the forward axis towards the target.</summary>
		public void LookAt(Transform target)
		{
			Vector3 d = (target.position - position).normalized;
			if (d == Vector3.zero) return;
			localEulerAngles = new Vector3((float)(-Math.Asin(d.y) * Rad2Deg), (float)(Math.Atan2(d.x, d.z) * Rad2Deg), euler.z);
		}

		/// <summary>Turns a local direction into the world, by the Euler angles in Unity's order: z, then x, then y.</summary>
		internal Vector3 Rotate(Vector3 v)
		{
			double z = euler.z / Rad2Deg, x = euler.x / Rad2Deg, y = euler.y / Rad2Deg;
			double vx = v.x * Math.Cos(z) - v.y * Math.Sin(z), vy = v.x * Math.Sin(z) + v.y * Math.Cos(z), vz = v.z;
			double wy = vy * Math.Cos(x) - vz * Math.Sin(x), wz = vy * Math.Sin(x) + vz * Math.Cos(x);
			return new Vector3((float)(vx * Math.Cos(y) + wz * Math.Sin(y)), (float)wy, (float)(-vx * Math.Sin(y) + wz * Math.Cos(y)));
		}

		internal const double Rad2Deg = 180 / Math.PI;

		private static float Wrap(float degrees)
		{
			float w = degrees % 360;
			if (w < 0) w += 360;
			return w >= 360 ? 0 : w;
		}
	}

	/// <summary>Every object of the loaded scene, inactive ones too.</summary>
	public static class Resources
	{
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Player.objects.OfType<T>().ToArray();
		}
	}
}
