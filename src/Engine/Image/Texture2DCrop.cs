/*
 * Declares an empty Texture2DCrop class in the Engine.Image namespace.
 */
using UnityEngine;

namespace Engine.Image
{
	public class Texture2DCrop
	{
	
	}
}
