// Stand-in for the Unity engine's Instantiate (no engine here): clones a GameObject hierarchy, copying
// component fields (see the note at the top of Component.cs) and pointing references into the original
// hierarchy at their clones; the clone's scripts then get Awake/OnEnable like any new object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Only a GameObject or a Component can be cloned in this stub; any other Object, such
			// as a ScriptableObject or a material, throws here, unlike Unity, which clones those
			// as well.
			if (source == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, parent, map, pairs);
			foreach (var pair in pairs) CopyComponent(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (var pair in pairs) Engine.Added(pair.Value);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(clone);
				map[c] = clone;
				pairs.Add(new KeyValuePair<Component, Component>(c, clone));
			}
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static void CopyComponent(Component source, Component copy, Dictionary<Object, Object> map)
		{
			bool script = source is MonoBehaviour;
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(copy, CopyValue(f.GetValue(source), map, script ? 0 : -1));
			if (source is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
			copy.CopyFrom(source);
		}

		// depth < 0: engine component (arrays and lists copied, other classes skipped); else serialized script data.
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return value;
				case Array array:
					var newArray = (Array)array.Clone();
					if (newArray.Rank == 1) for (int i = 0; i < newArray.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map, depth), i);
					return newArray;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) newList.Add(CopyValue(item, map, depth));
					return newList;
			}
			Type type = value.GetType();
			if (type.IsValueType || depth < 0 || depth > 7) return value;
			object copy = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			foreach (FieldInfo f in Fields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
			return copy;
		}

		// Scripts and [Serializable] data: public or [SerializeField] fields of serializable types. Engine
		// components: every field declared below Component except other class-typed ones.
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
			bool engineSide = typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type);
			var fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (engineSide)
					{
						if (f.DeclaringType == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")) continue;
						if (IsPlainValue(f.FieldType) || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray || IsList(f.FieldType)) fields.Add(f);
					}
					else if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType, true))
						fields.Add(f);
				}
			return fieldCache[type] = fields.ToArray();
		}

		static bool IsPlainValue(Type t) { return t.IsValueType || t == typeof(string); }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool Serializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return Serializable(t.GetElementType(), false);
			if (allowCollection && IsList(t)) return Serializable(t.GetGenericArguments()[0], false);
			return !t.IsGenericType && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}
	}
}
