using UnityEngine;

namespace Edit
{
	/// <summary>
	/// Marks a serialized field as read-only in the inspector
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}
