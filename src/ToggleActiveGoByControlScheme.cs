/*
 * Each frame, shows the objects of entries matching the player's active control scheme and hides
 * the others, skipping nulls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ToggleActiveGoByControlScheme : MonoBehaviour {

	[SerializeField] 
	private Player _player;

	[System.Serializable]
	public class ControlSchemeEntry
	{
		public ZenriVik.ControlSchemes Scheme;

		public List<GameObject> GOs = new List<GameObject>();
	}

	[SerializeField]
	private List<ControlSchemeEntry> Entries = new List<ControlSchemeEntry>();

	private void Update()
	{
		foreach (ControlSchemeEntry entry in Entries)
		{
			foreach(GameObject go in entry.GOs.Where(go => go != null))
			{
				// An object listed under several schemes keeps the state from the last entry
				// listing it.
				go.SetActive(_player.ControlSelection.ActiveScheme == entry.Scheme);
			}
		}
	}
}
