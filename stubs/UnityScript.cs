// Stand-in for the UnityScript and Boo runtime that the converted scripts call
// (UnityScript.Lang.Array, UnityRuntimeServices, Boo.Lang.Runtime.RuntimeServices).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// UnityScript's growable array.
	public class Array
	{
		List<object> items = new List<object>();
		public Array() { }
		public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }
		public void Add(object value) { items.Add(value); }
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) {
				result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(items[i], type), i);
			}
			return result;
		}
	}

	public static class UnityRuntimeServices
	{
		class list_enumerator : IEnumerator
		{
			internal IList list;
			internal int index = -1;
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}

		// for (x in collection): over a list, an enumerator through which Update writes back.
		public static IEnumerator GetEnumerator(object collection)
		{
			if (collection is IList list) {
				return new list_enumerator { list = list };
			}
			return ((IEnumerable)collection).GetEnumerator();
		}

		// Writes a changed value-type element back into the list being iterated.
		public static void Update(IEnumerator enumerator, object value)
		{
			if (enumerator is list_enumerator e && value is ValueType && !e.list.IsReadOnly) {
				e.list[e.index] = value;
			}
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) {
				return value;
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) {
				return Convert.ChangeType(value, toType);
			}
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		// lhs in rhs
		public static bool op_Member(object lhs, IEnumerable rhs)
		{
			foreach (object item in rhs) {
				if (Equals(item, lhs)) return true;
			}
			return false;
		}
	}
}
