// Stand-in for the runtime helpers of Unity's script languages that converted scripts still call:
// UnityScript's dynamic Array and Boo's equality operator.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length { get { return items.Count; } }
		public void Push(object value) { items.Add(value); }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Boo's ==: equal values, numbers compared by value.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs is System.IConvertible && rhs is System.IConvertible && !(lhs is string) && !(rhs is string))
				return System.Convert.ToDouble(lhs) == System.Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}
	}
}
