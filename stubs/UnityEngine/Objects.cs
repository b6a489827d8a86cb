// Stand-in for the Unity engine (not Unity itself): objects, components and behaviours with
// Unity's life cycle, run by the frame loop in Engine.cs. Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static void Destroy(Object o)
		{
			// Destruction happens at once: the object drops out of Find and its components leave
			// their lists right away, while Unity waits until the end of the frame.
			if (o) o.Kill();
		}

		internal virtual void Kill() { destroyed = true; }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
			if (active) Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Unity's by-name form, e.g. AddComponent("AudioSource").</summary>
		public Component AddComponent(string className)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = assembly.GetType(className) ?? assembly.GetType("UnityEngine." + className);
				if (t != null) return AddComponent(t);
			}
			throw new ArgumentException("no component class " + className);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c && c is T) return (T)c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => c && c is T).ConvertAll(c => (T)c).ToArray();
		}

		/// <summary>Calls the method, at any access level, on every component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray()) {
				if (c) Engine.Call(c, methodName, value);
			}
		}

		public void SetActive(bool value)
		{
			if (value == active) return;
			// Turning an object off calls nothing on its components, unlike Unity, which sends
			// OnDisable to its enabled behaviours.
			active = value;
			if (value) {
				foreach (Component c in components.ToArray()) Engine.Wake(c);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o && o.active && o.name == name);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<SphereCollider>();
			return go;
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (Component c in components.ToArray()) c.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		/// <summary>A destroyed component leaves its object and the frame loop.</summary>
		internal override void Kill()
		{
			base.Kill();
			gameObject.components.Remove(this);
			if (this is MonoBehaviour) Engine.behaviours.Remove((MonoBehaviour)this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum Space { World, Self }

	public enum PrimitiveType { Sphere }

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;

		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose, as Unity does.</summary>
		public Transform parent {
			get { return parentTransform; }
			// Only position and rotation are kept; localScale stays as it was, whereas Unity also
			// adjusts it to keep the world scale.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform = value;
				position = p;
				rotation = r;
			}
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 position {
			get { return parentTransform ? parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos) : localPos; }
			set {
				if (!parentTransform) { localPos = value; return; }
				Vector3 s = parentTransform.lossyScale;
				Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPos = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRot : localRot; }
			set { localRot = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// This is internal in the stub, while Unity makes lossyScale public.
		/// </summary>
		internal Vector3 lossyScale { get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Moves along the transform's own axes.</summary>
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else Translate(translation);
		}
	}
}
