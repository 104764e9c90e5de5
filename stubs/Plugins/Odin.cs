// Stand-in for Odin Inspector (Sirenix.OdinInspector): inspector-only attributes and SerializedScriptableObject.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class FoldoutGroupAttribute : Attribute { public string GroupName; public FoldoutGroupAttribute(string groupName) { GroupName = groupName; } }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ShowIfAttribute : Attribute { public string Condition; public ShowIfAttribute(string condition) { Condition = condition; } }

	[AttributeUsage(AttributeTargets.All)]
	public class HideLabelAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class HorizontalGroupAttribute : Attribute { public string GroupId; public HorizontalGroupAttribute(string group) { GroupId = group; } }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class VerticalGroupAttribute : Attribute { public string GroupId; public VerticalGroupAttribute(string group) { GroupId = group; } }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class TabGroupAttribute : Attribute { public string TabName; public TabGroupAttribute(string tab) { TabName = tab; } }

	[AttributeUsage(AttributeTargets.Method)]
	public class ButtonAttribute : Attribute { public string Name; public ButtonAttribute(string name) { Name = name; } }

	/// <summary>
	/// Empty in this stub. Odin's version also serializes fields that Unity cannot, such as
	/// dictionaries.
	/// </summary>
	public abstract class SerializedScriptableObject : ScriptableObject { }
}
