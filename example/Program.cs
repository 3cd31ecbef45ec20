// Does the engine's part for the game's scripts: lays out the levels in code (no scenes), runs the
// stand-in's frames and turns typed commands into input and contacts.
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main() {
		// The builder must be set first, because loading between frames finishes at once and calls
		// it to lay out Level0.
		Engine.LevelBuilder = Levels.Build;
		Application.LoadLevel("Level0");
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				// Empty entries are dropped, so extra spaces do no harm and a blank line gives no
				// words, which the null case ignores; a missing argument throws and is reported by
				// the catch below without ending the loop.
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) {
				Console.WriteLine($"cannot follow \"{line}\": {e.Message}");
			}
		}
	}

	public static void Command(params string[] words) {
		switch (words.FirstOrDefault()) {
		case null: break;
		case "key": Input.PressKey(words[1]); break;
		case "hold": Input.Hold(words[1], Number(words[2])); break;
		case "run":
			// Seconds become whole frames of Time.deltaTime: "run 2.5" is 2.5 / 0.02 = 125 frames,
			// and 0.01 s or less rounds to none.
			for (int i = (int)MathF.Round(Number(words[1]) / Time.deltaTime); i > 0; i--)
				Engine.Frame();
			break;
		case "touch":
			// Each side gets OnCollisionEnter with a Collision naming the other, as a contact
			// between the two would.
			Find(words[1]).SendMessage("OnCollisionEnter", new Collision(Find(words[2])));
			Find(words[2]).SendMessage("OnCollisionEnter", new Collision(Find(words[1])));
			break;
		case "enter" or "exit":
			string message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
			// Each side gets the other's collider, which is null if the other has none.
			Find(words[1]).SendMessage(message, Find(words[2]).collider);
			Find(words[2]).SendMessage(message, Find(words[1]).collider);
			break;
		case "place": Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4])); break;
		case "show": Console.WriteLine(Show(Find(words[1]))); break;
		case "gui": Engine.DrawGUI(); break;
		default: throw new ArgumentException("unknown command");
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException("no object named " + name);

	static string Show(GameObject o) {
		var parts = new List<string> { $"{o.name} {(o.activeSelf ? "active" : "inactive")} at {o.transform.position} rotation {o.transform.eulerAngles} scale {o.transform.localScale}" };
		// Only members declared on the component's own type are listed, so inherited ones such as
		// gameObject and transform are left out.
		foreach (var component in o.GetComponents<Component>().Where(c => c is not Transform)) {
			const BindingFlags members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			var type = component.GetType();
			var values = type.GetFields(members).Select(f => $"{f.Name}={Format(f.GetValue(component))}")
				.Concat(type.GetProperties(members).Select(p => $"{p.Name}={Format(p.GetValue(component))}"));
			parts.Add(string.Join(" ", values.Prepend(type.Name)));
		}
		return string.Join(" | ", parts);
	}

	/// <summary>
	/// Material must come before the general Object case, which it would otherwise match; a
	/// nameless object falls back to its type name, and floats keep at most three decimals.
	/// </summary>
	static string Format(object value) => value switch {
		null => "null",
		Material material => material.color.ToString(),
		UnityEngine.Object named => named.name ?? named.GetType().Name,
		GameObject[] list => "[" + string.Join(", ", list.Select(Format)) + "]",
		float number => number.ToString("0.###", CultureInfo.InvariantCulture),
		IFormattable other => other.ToString(null, CultureInfo.InvariantCulture),
		_ => value.ToString(),
	};
}
