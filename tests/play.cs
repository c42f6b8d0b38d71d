// Test helper: each test starts from a fresh engine and the game's statics as a new process has
// them, then goes through the scenes that the start builds.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class play
{
	public static void boot(string scene = null, bool android = false)
	{
		// Every static field in the game's assembly is set back to its default value. Constants,
		// readonly fields and open generic fields are skipped because they cannot be set this way.
		foreach (FieldInfo f in typeof(ingame).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
			if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.ContainsGenericParameters) {
				f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
			}
		}
		host.start(android);
		if (scene != null) {
			load(scene);
		}
	}

	public static void load(string scene)
	{
		Engine.load(scene);
		// The host is stepped once so the new scene has run before the test reads it.
		host.step(1);
	}

	// Runs the player's commands; returns what the last one printed.
	public static string run(params string[] lines)
	{
		string output = "";
		foreach (string line in lines) {
			// Only the output of the last command is kept.
			output = host.run(line);
		}
		return output;
	}

	public static T find<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}
}
