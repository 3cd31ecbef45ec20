// Stand-in for the Unity engine: objects, components and the behaviours that src/ derives from.
using System.Collections;

namespace UnityEngine;

public class Object {
	public virtual string name { get; set; }

	/// <summary>
	/// Unlike Unity, which destroys at the end of the frame and also takes components, this removes
	/// the object and its children at once and fails on anything but a GameObject.
	/// </summary>
	public static void Destroy(Object obj) {
		var gameObject = (GameObject)obj;
		gameObject.destroyed = true;
		Engine.objects.Remove(gameObject);
		foreach (var child in gameObject.transform.children.ToList())
			Destroy(child.gameObject);
	}

	// Keeps the whole GameObject through level loads.
	public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

	// Active objects only, in creation order.
	public static T[] FindObjectsOfType<T>() where T : Component =>
		Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();

	public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new();
	internal bool destroyed, kept;
	/// <summary>
	/// Any string is accepted here, while Unity throws for a tag not defined in the project.
	/// </summary>
	public string tag = "Untagged";
	public bool activeSelf { get; private set; } = true;
	public Transform transform { get; }
	public Collider collider => GetComponent<Collider>();
	public Renderer renderer => GetComponent<Renderer>();

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public T AddComponent<T>() where T : Component, new() {
		var component = new T { gameObject = this };
		components.Add(component);
		return component;
	}

	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

	// For the host, which shows an object's components.
	public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

	public T GetComponentInChildren<T>() where T : Component =>
		GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

	public bool CompareTag(string tag) => this.tag == tag;

	/// <summary>
	/// Only this object's flag changes: its children keep running and no OnEnable or OnDisable is
	/// sent, unlike Unity.
	/// </summary>
	public void SetActive(bool value) => activeSelf = value;

	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

	// Calls the named method, private ones too, on every behaviour of an active object.
	public void SendMessage(string methodName, object value = null) {
		foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
			Engine.Call(behaviour, methodName, value);
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour {
	internal bool started;

	// Runs to the first yield now, then one step a frame.
	public void StartCoroutine(IEnumerator routine) {
		if (routine.MoveNext())
			Engine.coroutines.Add((this, routine, Engine.frame));
	}
}

public class Transform : Component {
	Transform parentTransform;
	internal readonly List<Transform> children = new();
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 localScale = new Vector3(1, 1, 1);

	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 up => rotation * Vector3.up;

	/// <summary>
	/// Positions are world positions only: moving a parent does not move its children, unlike
	/// Unity.
	/// </summary>
	public Transform parent {
		get => parentTransform;
		set {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}
}

public enum ForceMode { Force, Impulse }

// Mass 1, no gravity and no collision solving: each frame moves the position by the velocity.
public class Rigidbody : Component {
	public Vector3 velocity;
	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
		velocity = velocity + (mode == ForceMode.Impulse ? force : force * Time.deltaTime);
}

public class Collider : Component {
	public bool isTrigger;
}

public class Collision {
	public GameObject gameObject { get; }
	public Collision(GameObject other) => gameObject = other;
}

public class Renderer : Component {
	public Material material = new Material();
}

public class Material : Object {
	public Color color = new Color(1, 1, 1, 1);
	public Texture2D mainTexture;
}

public class Texture2D : Object { }

public class GUITexture : Behaviour {
	public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
}

public class GUISkin : Object {
	public GUIStyle label = new GUIStyle(), box = new GUIStyle();
}

public class GUIStyle {
	public GUIStyleState normal = new GUIStyleState();
}

public class GUIStyleState {
	public Color textColor = new Color(0, 0, 0, 1);
}
