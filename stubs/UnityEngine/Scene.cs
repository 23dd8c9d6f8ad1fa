// A stand-in for the Unity engine, not the engine: the scene's objects, components and transforms
// that the game's scripts call. A child follows its parent's position and rotation; a scale applies
// to its own object's collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A copy named "NAME(Clone)" at the given place, with the original's tag and layer.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Takes the object and its children out of the scene.
		public static void Destroy(GameObject gameObject)
		{
			Engine.scene.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children)
			{
				Destroy(child.gameObject);
			}
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";

		public int layer;

		public readonly Transform transform;

		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
			{
				Engine.starting.Add(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component => components.Find(component => component is T) as T;

		internal IEnumerable<Component> Components => components;

		public Renderer renderer => GetComponent<Renderer>();

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public Collider collider => GetComponent<Collider>();

		public Camera camera => GetComponent<Camera>();

		// By name, or by the whole path from the root, as "/A/B/C".
		public static GameObject Find(string name)
		{
			return Engine.scene.Find(found => (name.StartsWith("/") ? found.transform.path : found.name) == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public Renderer renderer => gameObject.renderer;

		public NetworkView networkView => gameObject.GetComponent<NetworkView>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	// A flag only: nothing is drawn here.
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;

		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = new Vector3(1, 1, 1);

		Transform parentTransform;

		internal readonly List<Transform> children = new List<Transform>();

		internal string path => (parent == null ? "" : parent.path) + "/" + gameObject.name;

		// Setting it keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);

		// Turns the forward axis toward the point, keeping the right axis level.
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 look = worldPosition - position;
			float level = Mathf.Sqrt(look.x * look.x + look.z * look.z);
			rotation = Quaternion.Euler(Mathf.Atan2(-look.y, level) * Mathf.Rad2Deg, Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg, 0);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	// A perspective projection over the Screen's size; the vertical field of view is fieldOfView.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		float tan => Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);

		float aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 look = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * look);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.rotation.inverse * (position - transform.position);
			return new Vector3((local.x / (local.z * tan * aspect) + 1) * Screen.width / 2, (local.y / (local.z * tan) + 1) * Screen.height / 2, local.z);
		}
	}

	public enum RPCMode
	{
		Others
	}

	// There is no network and no peer here: a call is written to the console.
	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Console.WriteLine("NetworkView.RPC " + name + " " + mode + " " + string.Join(", ", args));
		}
	}
}
