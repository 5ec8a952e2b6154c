/*
 * Immediately loads the scene named by MainSceneName when this object wakes.
 */
using UnityEngine;

public class InitialScene : MonoBehaviour
{
	public string MainSceneName;

	private void Awake()
	{
		Application.LoadLevel(MainSceneName);
	}
}
