// Stand-in for the Unity engine's SendMessage / BroadcastMessage dispatch (no engine here): a method found
// by name on each MonoBehaviour (any visibility, inherited too), 0 or 1 parameter, numbers converted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			if (!Deliver(go, methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				received |= Deliver(t.gameObject, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (mb.destroyed || Methods(mb.GetType(), methodName).Length == 0) continue;
				received = true;
				CallByName(mb, methodName, value, hasValue, true);
			}
			return received;
		}

		// Calls the method with that name on target; returns what it returned.
		internal static object CallByName(MonoBehaviour target, string methodName, object value, bool hasValue, bool runRoutine)
		{
			MethodInfo[] candidates = Methods(target.GetType(), methodName);
			foreach (bool withParameter in hasValue ? new[] { true, false } : new[] { false, true })
				foreach (MethodInfo m in candidates)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (!withParameter && ps.Length == 0) return Engine.Invoke(target, m, null, runRoutine);
					if (withParameter && ps.Length >= 1 && ps.Skip(1).All(p => p.HasDefaultValue)
						&& TryConvert(value, hasValue, ps[0], out object argument))
					{
						object[] args = ps.Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
						args[0] = argument;
						return Engine.Invoke(target, m, args, runRoutine);
					}
				}
			if (candidates.Length > 0) Debug.LogError("Failed to call function " + methodName + " of class " + target.GetType().Name + ": its parameters do not fit");
			else Debug.LogError("Method " + methodName + " not found on " + target.GetType().Name);
			return null;
		}

		static bool TryConvert(object value, bool hasValue, ParameterInfo parameter, out object result)
		{
			Type type = parameter.ParameterType;
			result = null;
			if (!hasValue)
			{
				if (!parameter.HasDefaultValue) return false;
				result = parameter.DefaultValue;
				return true;
			}
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) { result = value; return true; }
			if (!(value is IConvertible) || !(type.IsPrimitive || type.IsEnum) || value is string || value is bool) return false;
			bool integral = type != typeof(float) && type != typeof(double) && type != typeof(char);
			if (integral && (value is float || value is double)) value = Math.Truncate(Convert.ToDouble(value));
			result = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
			return true;
		}

		static MethodInfo[] Methods(Type type, string methodName)
		{
			if (cache.TryGetValue((type, methodName), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == methodName && !m.IsGenericMethodDefinition && !list.Any(d => d.GetBaseDefinition() == m.GetBaseDefinition())));
			return cache[(type, methodName)] = list.ToArray();
		}
	}
}
