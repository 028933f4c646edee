// Stand-in for the Unity engine's SerializeField attribute (no engine here): Instantiate copies such fields.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
