// A small replacement for the UnityScript and Boo runtime: only the members that the game's scripts call,
// doing their work by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityScript.Lang
{
	// A growable list that takes Add and can be enumerated.
	public class Array : List<object> { }

	public static class UnityRuntimeServices
	{
		// Calls the target's public method of that name that takes those arguments, and returns what it returns.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DoNotWrapExceptions, null, target, args);
		}

		// A null gives no items.
		public static IEnumerator GetEnumerator(object obj)
		{
			return obj == null ? System.Array.Empty<object>().GetEnumerator() : ((IEnumerable)obj).GetEnumerator();
		}

		// Writes a changed loop variable back; the items the scripts loop over are objects, changed in place.
		public static void Update(IEnumerator enumerator, object value)
		{
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Reads the member of that name on the target, then indexes it with the arguments.
		public static object GetSlice(object target, string name, object[] args)
		{
			object value = target.GetType().InvokeMember(name, BindingFlags.GetField | BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, target, null);
			return value.GetType().InvokeMember("Item", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, value, args);
		}

		public static bool ToBool(object value)
		{
			return value is bool b ? b : value != null;
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		public static double UnboxDouble(object value)
		{
			return Convert.ToDouble(value);
		}

		public static bool UnboxBoolean(object value)
		{
			return Convert.ToBoolean(value);
		}

		public static object Coerce(object value, Type toType)
		{
			return toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
		}
	}
}
