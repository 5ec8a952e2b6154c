/*
 * In debug builds activates every direct child, warning about those already active; in other
 * builds destroys its own GameObject on Awake.
 */
using UnityEngine;
using Engine;

public class DisableDebug : MonoBehaviour
{
	protected void Awake()
	{
		if (Debug.isDebugBuild)
		{
			foreach (Transform child in transform)
			{
				var go = child.gameObject;
				if (go.activeSelf)
					Debug.LogWarning("Debug GO \"" + go.LongName() + "\" is active");
				
				go.SetActive(true);
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
