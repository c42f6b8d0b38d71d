// Stand-in for the Unity player loop, which is not served by any registry: scenes built by the
// host's scene builders, the life cycle (Awake, Start, Update, LateUpdate), coroutines, Invoke,
// SendMessage, Instantiate and Destroy, driven frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class invoke_entry { public MonoBehaviour owner; public string method; public float time, repeat; }

		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Action<string> on_load;
		public static bool quitting;
		internal static bool building;
		internal static string pending_level;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<invoke_entry> invokes = new List<invoke_entry>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static HashSet<string> errors = new HashSet<string>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A fresh engine: no scene, time at zero, empty PlayerPrefs, the first screen size and seed.
		public static void reset()
		{
			clear_scene();
			timers.Clear();
			quitting = false;
			pending_level = null;
			Time.reset();
			Input.reset();
			// PlayerPrefs are wiped at every reset here, while Unity's saved prefs persist from
			// one launch to the next.
			PlayerPrefs.DeleteAll();
			// A fixed seed makes each run draw the same random numbers, whereas Unity seeds its
			// generator differently at each launch.
			Random.InitState(1);
			Screen.SetResolution(1280, 720, true);
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.loadedLevelName = "";
			AudioSource.played.Clear();
			RenderSettings.skybox = null;
			MyAdAndPayTool.reset();
		}

		static void clear_scene()
		{
			foreach (GameObject go in objects.ToArray()) {
				kill(go);
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			errors.Clear();
			doomed.Clear();
			Physics.overlaps.Clear();
			DG.Tweening.DOTween.tweens.Clear();
		}

		// Destroys the scene and builds the named one from the table that the host fills in.
		public static void load(string name)
		{
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			clear_scene();
			building = true;
			try {
				scenes[name]();
			} finally {
				building = false;
			}
			Application.loadedLevelName = name;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent is null) {
					wake(go);
				}
			}
			on_load?.Invoke(name);
		}

		// Keeps a built object out of the scene, as a prefab that only Instantiate brings in.
		public static GameObject prefab(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) {
				prefab(child.gameObject);
			}
			return go;
		}

		// Runs one frame of dt seconds of real time.
		public static void run_frame(float dt)
		{
			Time.advance(dt);
			foreach (MonoBehaviour mb in behaviours()) {
				if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					message(mb, "Start", null);
				}
			}
			Physics.step(Time.deltaTime);
			// Only Update and LateUpdate are sent each frame. FixedUpdate, which Unity also sends
			// to behaviours, is never sent here; bodies move through Physics.step instead.
			each_frame("Update");
			foreach (invoke_entry e in invokes.ToArray()) {
				if (!e.owner) {
					invokes.Remove(e);
				} else if (Time.time + 1e-4f >= e.time) {
					if (e.repeat > 0) e.time += e.repeat; else invokes.Remove(e);
					message(e.owner, e.method, null);
				}
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!coroutines.Contains(co)) {
					continue;
				}
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(co);
				} else if (Time.frameCount > co.frame && Time.time + 1e-4f >= co.wake_time && !advance(co)) {
					coroutines.Remove(co);
				}
			}
			DG.Tweening.DOTween.step(Time.deltaTime);
			each_frame("LateUpdate");
			Input.end_frame();
			foreach (KeyValuePair<Object, float> d in doomed.ToArray()) {
				if (Time.time + 1e-4f >= d.Value) {
					doomed.Remove(d);
					kill(d.Key);
				}
			}
			foreach (KeyValuePair<float, Action> t in timers.ToArray()) {
				if (Time.realtimeSinceStartup + 1e-4f >= t.Key) {
					timers.Remove(t);
					guard(t.Value.Method.Name, t.Value);
				}
			}
			if (pending_level != null) {
				string name = pending_level;
				pending_level = null;
				load(name);
			}
		}

		// Runs an action after some seconds of real time: the stand-ins' answers come this way.
		public static void later(float seconds, Action action)
		{
			timers.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, action));
		}

		static IEnumerable<MonoBehaviour> behaviours()
		{
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb) {
						yield return mb;
					}
				}
			}
		}

		static void each_frame(string method)
		{
			foreach (MonoBehaviour mb in behaviours()) {
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) {
					message(mb, method, null);
				}
			}
		}

		internal static void wake(GameObject go)
		{
			if (building || go.asset || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (!c.awoken && c) {
					c.awoken = true;
					if (c is MonoBehaviour) {
						// Only Awake is sent on waking. OnEnable, which Unity sends after Awake to
						// an active object, is never sent, nor is OnDisable or OnDestroy when kill
						// removes an object.
						message(c, "Awake", null);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				wake(child.gameObject);
			}
		}

		static MethodInfo find(Type type, string name, bool with_arg)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1)
						.OrderBy(x => x.GetParameters().Length == (with_arg ? 1 : 0) ? 0 : 1).FirstOrDefault();
				}
				methods[(type, name)] = m;
			}
			return m;
		}

		// Calls a method by name as Unity's messages do: with the value when it takes one,
		// bare when it takes none, as a coroutine when it returns IEnumerator; false when the
		// component has no such method.
		internal static bool message(Component c, string name, object value)
		{
			if (!call(c, name, value, out object result)) {
				return false;
			}
			if (result is IEnumerator routine && c is MonoBehaviour mb) {
				start_coroutine(mb, routine);
			}
			return true;
		}

		// Calls a method by name and hands back what it returns.
		internal static bool call(Component c, string name, object value, out object result)
		{
			MethodInfo m = find(c.GetType(), name, value != null);
			object returned = null;
			if (m != null) {
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { convert(value, ps[0].ParameterType) };
				guard(c.GetType().Name + "." + name, () => returned = m.Invoke(c, args));
			}
			result = returned;
			return m != null;
		}

		static object convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) {
				return value;
			}
			return value is IConvertible ? Convert.ChangeType(value, type) : value;
		}

		// An exception in one callback is printed (once a scene, as a collapsed console shows it)
		// and the frame goes on.
		internal static void guard(string where, Action action)
		{
			try {
				action();
			} catch (Exception e) {
				while (e is TargetInvocationException && e.InnerException != null) {
					e = e.InnerException;
				}
				string text = e.GetType().Name + " in " + where + ": " + e.Message;
				if (errors.Add(text)) {
					Debug.LogError(text);
				}
			}
		}

		internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) {
				return null;
			}
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			if (advance(co)) {
				coroutines.Add(co);
			}
			return co;
		}

		// Runs a coroutine to its next yield; false once it has ended.
		static bool advance(Coroutine co)
		{
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool moved = false;
				guard(co.owner.GetType().Name + " coroutine", () => moved = top.MoveNext());
				if (!moved) {
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) {
					co.stack.Push(nested);
					continue;
				}
				co.frame = Time.frameCount;
				// Any yield other than WaitForSeconds or a nested IEnumerator resumes on the next
				// frame. So yielding a Coroutine does not wait for that coroutine to end, as it
				// does in Unity.
				co.wake_time = current is WaitForSeconds w ? Time.time + w.seconds : 0;
				return true;
			}
			return false;
		}

		internal static void stop_coroutines()
		{
			coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
		}

		internal static void invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new invoke_entry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void cancel_invoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
		}

		internal static void destroy_later(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void kill(Object obj)
		{
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) {
					kill(child.gameObject);
				}
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		// Instantiate: a deep copy of the object with its children and components; a field that
		// pointed inside the original points at the copy's matching part.
		internal static Object clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copy_tree(src, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
				if (pair.Key is Component c && !(c is Transform)) {
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
						// Every instance field is copied, private and non-serialized ones too,
						// where Unity's Instantiate copies only serialized state. remap copies
						// arrays but hands back a List unchanged, so original and copy share the
						// same List.
						foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
							f.SetValue(pair.Value, remap(f.GetValue(c), map));
						}
					}
				}
			}
			copy.transform.localScale = src.transform.localScale;
			copy.transform.position = position ?? src.transform.position;
			copy.transform.rotation = rotation ?? src.transform.rotation;
			wake(copy);
			return map[original];
		}

		static GameObject copy_tree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent is null ? src.name + "(Clone)" : src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active_self = src.active_self;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent) {
				go.transform.parent = parent;
				go.transform.localPosition = src.transform.localPosition;
				go.transform.localRotation = src.transform.localRotation;
				go.transform.localScale = src.transform.localScale;
			}
			foreach (Component c in src.components) {
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance(c.GetType());
					n.attach(go);
					go.components.Add(n);
					map[c] = n;
				}
			}
			foreach (Transform child in src.transform.children) {
				copy_tree(child.gameObject, go.transform, map);
			}
			return go;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) {
				return mapped;
			}
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}

		// What Unity's serializer gives a scene's component: empty arrays, lists and strings, and
		// serializable classes, in place of nulls.
		internal static void serialized_defaults(object target)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.IsNotSerialized || f.GetValue(target) != null || f.DeclaringType.Assembly == typeof(Engine).Assembly) {
					continue;
				}
				Type t = f.FieldType;
				if (t.IsArray) {
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				} else if (t == typeof(string)) {
					f.SetValue(target, "");
				} else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
					f.SetValue(target, Activator.CreateInstance(t));
				} else if (t.Attributes.HasFlag(TypeAttributes.Serializable) && t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					object o = Activator.CreateInstance(t);
					serialized_defaults(o);
					f.SetValue(target, o);
				}
			}
		}
	}
}
