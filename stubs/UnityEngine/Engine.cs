// Stand-in for the Unity engine: time, input, logging, GUI, level loading, and the frame loop
// that the host calls.
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime => 0.02f;
}

public static class Input {
	static readonly HashSet<string> keys = new();
	static readonly Dictionary<string, float> inputs = new();

	public static bool GetKeyDown(string name) => keys.Contains(name);
	public static float GetAxis(string name) => inputs.GetValueOrDefault(name);
	public static bool GetButton(string name) => GetAxis(name) != 0;

	// For the host: a key that is down during the next frame, and an input held at a value.
	public static void PressKey(string name) => keys.Add(name);
	public static void Hold(string name, float value) => inputs[name] = value;

	internal static void Clear(bool all) {
		keys.Clear();
		if (all)
			inputs.Clear();
	}
}

public static class Screen {
	public static int width => 800;
	public static int height => 600;
}

public static class Debug {
	static string last;

	// Leaves out a message that only repeats the one just before it.
	public static void Log(object message) {
		string text = message?.ToString() ?? "Null";
		if (text != last)
			Console.WriteLine(text);
		last = text;
	}

	internal static void Clear() => last = null;
}

public static class GUI {
	public static void Label(Rect position, string text, GUIStyle style) => Draw("Label", position, text, style);
	public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", position, text, style);

	static void Draw(string kind, Rect position, string text, GUIStyle style) =>
		Console.WriteLine($"{kind} {position} \"{text}\" alpha {style.normal.textColor.a.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
}

public static class Application {
	// At the end of the current frame (at once between frames): every object that is not kept is
	// destroyed, the host's level builder lays out the level, and all objects get OnLevelWasLoaded.
	public static void LoadLevel(string name) {
		Engine.pendingLevel = name;
		if (!Engine.inFrame)
			Engine.FinishLoad();
	}
}

// The host's side of the stand-in: it sets the level builder, runs frames and draws the GUI.
public static class Engine {
	public static Action<string> LevelBuilder;
	internal static readonly List<GameObject> objects = new();
	internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new();
	internal static string pendingLevel;
	internal static bool inFrame;
	internal static int frame;

	public static void Frame() {
		inFrame = true;
		frame++;
		Time.time = (float)(frame * 0.02);
		foreach (var behaviour in Behaviours().Where(b => !b.started)) {
			behaviour.started = true;
			Call(behaviour, "Start");
		}
		Send("FixedUpdate");
		foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
		Send("Update");
		foreach (var c in coroutines.ToList().Where(c => c.frame < frame))
			if (c.owner.gameObject.destroyed || !c.owner.gameObject.activeSelf || !c.routine.MoveNext())
				coroutines.Remove(c);
		inFrame = false;
		if (pendingLevel != null)
			FinishLoad();
		Input.Clear(false);
	}

	public static void DrawGUI() => Send("OnGUI");

	// Any object by name, inactive ones too.
	public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

	public static void Clear() {
		objects.Clear();
		coroutines.Clear();
		pendingLevel = null;
		inFrame = false;
		frame = 0;
		Time.time = 0;
		Input.Clear(true);
		Debug.Clear();
	}

	internal static void FinishLoad() {
		string name = pendingLevel;
		pendingLevel = null;
		foreach (var o in objects.Where(o => !o.kept).ToList())
			Object.Destroy(o);
		LevelBuilder(name);
		foreach (var o in objects.ToList())
			o.SendMessage("OnLevelWasLoaded");
	}

	static void Send(string method) {
		foreach (var behaviour in Behaviours())
			Call(behaviour, method);
	}

	static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

	internal static void Call(MonoBehaviour behaviour, string name, object value = null) {
		var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method == null || behaviour.gameObject.destroyed || !behaviour.gameObject.activeSelf)
			return;
		try {
			method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}
