// The start: the host's part of the game. It builds each scene from the game's own classes,
// runs frames, takes the player's typed commands and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class host
{
	/// <summary>
	/// Seconds per simulated frame. A wait turns seconds into a count of these, so "wait 3.1" runs
	/// Math.Round(3.1 × 30) = 93 frames, and "wait 0.01" rounds to 0 frames, so nothing runs.
	/// </summary>
	public const float frame = 1f / 30;
	/// <summary>
	/// show prints only the entries that still exist and are active in the hierarchy; for each bar
	/// it prints the x of its local scale to two decimals.
	/// </summary>
	public static List<GameObject> panels = new List<GameObject>();
	public static List<GameObject> bars = new List<GameObject>();

	// A fresh engine with the scene table filled in, at the first scene.
	public static void start(bool android)
	{
		// The invariant culture makes command parsing and printed numbers independent of the
		// machine's locale, so "0.5" means a half even where the local decimal separator is a
		// comma.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.reset();
		// This must follow Engine.reset, which sets the platform back to WindowsPlayer.
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
		menus.fill();
		battle.fill();
		Engine.load("story");
		// One frame runs here so the first scene's behaviours get Start before the first typed
		// command.
		step(1);
	}

	public static void step(int frames)
	{
		// The loop stops early once a quit has been requested, even if frames remain.
		for (int i = 0; i < frames && !Engine.quitting; i++) {
			Engine.run_frame(frame);
		}
	}

	// Runs one typed command; returns what it prints.
	public static string run(string line)
	{
		// Empty entries are dropped, so repeated spaces between words do no harm.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return "";
		}
		switch (w[0]) {
		case "click":
			int value = 0;
			// && binds tighter than ||, so a click with a third word that is not an integer falls
			// through to the usage line. With only a name, the value stays null and any button of
			// that name matches.
			if (w.Length < 2 || w.Length > 2 && !int.TryParse(w[2], out value)) break;
			return click(w[1], w.Length > 2 ? value : (int?)null);
		case "wait":
			if (w.Length < 2 || !float.TryParse(w[1], out float seconds)) break;
			step((int)Math.Round(seconds / frame));
			return "";
		case "show":
			return show();
		case "key":
			if (w.Length < 2) break;
			// The key is pressed and one frame runs, so the game's Update sees the key in that
			// frame.
			Input.press(w[1]);
			step(1);
			return "";
		case "axis":
			if (w.Length < 3 || !float.TryParse(w[1], out float h) || !float.TryParse(w[2], out float v)) break;
			Input.set_axis("Horizontal", h);
			Input.set_axis("Vertical", v);
			step(1);
			return "";
		case "touch":
			// The phase name is matched without regard to case, and X comes before Y, as in the
			// usage line.
			if (w.Length < 4 || !Enum.TryParse(w[3], true, out TouchPhase phase) || !float.TryParse(w[1], out float x) || !float.TryParse(w[2], out float y)) break;
			Input.touch(x, y, phase);
			step(1);
			return "";
		case "quit":
			Engine.quitting = true;
			return "";
		}
		// Unknown commands and commands with bad arguments all end here; Main sends "help" to
		// print this usage line.
		return "commands: click NAME [VALUE] | wait SECONDS | show | key space|q | axis H V | touch X Y began|moved|ended | quit";
	}

	static IEnumerable<T> visible<T>() where T : Component
	{
		// The last Where uses Unity's bool test on a component, which drops components that have
		// been destroyed.
		return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).Where(c => c);
	}

	// Presses a visible button the way a touch on it would: NGUI sends it OnClick, uGUI invokes onClick.
	public static string click(string name, int? value)
	{
		// An NGUI ui_message button is tried before a uGUI Button of the same name. When a value
		// is given, the button's values must also equal it.
		ui_message m = visible<ui_message>().FirstOrDefault(b => b.message_name == name && (value == null || b.values == value));
		Button button = visible<Button>().FirstOrDefault(b => b.name == name);
		if (m) {
			m.gameObject.SendMessage("OnClick");
		} else if (button && button.enabled) {
			button.onClick.Invoke();
		} else {
			return button ? "the button " + name + " does not answer yet" : "no visible button " + name + (value == null ? "" : " " + value);
		}
		// One frame runs after the press so its effects are visible before the next command.
		step(1);
		return "";
	}

	public static string show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName + "   coins: " + PlayerPrefs.GetInt("money") + "   screen: " + Screen.width + " x " + Screen.height);
		foreach (UILabel l in visible<UILabel>().Where(l => l.enabled)) {
			s.AppendLine("  " + l.name + ": " + l.text);
		}
		foreach (Text t in visible<Text>()) {
			s.AppendLine("  " + t.name + ": " + t.text);
		}
		foreach (GameObject bar in bars.Where(b => b && b.activeInHierarchy)) {
			s.AppendLine("  " + bar.name + ": " + bar.transform.localScale.x.ToString("f2"));
		}
		config_contrl config = (config_contrl)UnityEngine.Object.FindObjectOfType(typeof(config_contrl));
		if (config) {
			s.AppendLine("music volume: " + config.audiosource.volume + "   shadows: " + config.lights.shadows);
		}
		s.AppendLine("buttons: " + string.Join(", ", visible<ui_message>().Select(b => b.message_name + (b.message_name == "ui_do_iap" ? " " + b.values : "")
			+ (b.GetComponent<UISprite>() ? " [" + b.GetComponent<UISprite>().spriteName + "]" : ""))
			.Concat(visible<Button>().Select(b => b.name))));
		s.AppendLine("panels: " + string.Join(", ", panels.Where(p => p && p.activeInHierarchy).Select(p => p.name)));
		// battle.show then appends its own lines to the same builder.
		battle.show(s);
		return s.ToString().TrimEnd();
	}

	public static void Main(string[] args)
	{
		// This is set before start so that loading the first scene is printed too.
		Engine.on_load = name => Console.WriteLine("[scene " + name + "]");
		start(args.Contains("android"));
		Console.WriteLine(run("help"));
		string line;
		// The loop ends on a quit command or at the end of standard input.
		while (!Engine.quitting && (line = Console.ReadLine()) != null) {
			string output = run(line);
			if (output != "") {
				Console.WriteLine(output);
			}
		}
	}
}
