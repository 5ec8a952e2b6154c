/*
 * Spawns prefabs into the current level's entities through LTGame.Instance. The untyped Spawn
 * returns null when no game or level is loaded, while the generic Spawn throws instead.
 */
using UnityEngine;
using System;
using ZenriVik;

public class SpawnerService : IService, IGameService, ISpawner
{
	public GameObject Spawn (UnityEngine.Object prefab, Vector3 position, Quaternion rotation)
	{
		return LTGame.Instance 
			&& LTGame.Instance.CurrentLevel
			? LTGame.Instance.CurrentLevel.Entities.Spawn (prefab, position, rotation)
			: null;
	}

	public T Spawn <T>(UnityEngine.Object prefab, Vector3 position, Quaternion rotation) 
		where T : UnityEngine.Component
	{
		if(LTGame.Instance && LTGame.Instance.CurrentLevel)
			return LTGame.Instance.CurrentLevel.Entities.Spawn <T>(prefab, position, rotation);

		throw new System.Exception("Cannot spawn until level has loaded.");
	}
}
