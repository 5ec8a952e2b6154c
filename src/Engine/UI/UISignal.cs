/*
 * Empty component in Engine.UI with no fields, methods or Unity messages.
 */
using UnityEngine;

namespace Engine.UI
{
	public class UISignal : MonoBehaviour 
	{
	}
}
