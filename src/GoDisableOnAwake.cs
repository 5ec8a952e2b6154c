/*
 * Deactivates each listed GameObject in Awake, skipping null entries, so they are hidden before
 * the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoDisableOnAwake : MonoBehaviour
{
    [SerializeField] private List<GameObject> _gameObjects;

    private void Awake()
    {
        foreach (GameObject gameObject in _gameObjects)
        {
            if (gameObject != null)
                gameObject.SetActive(false);
        }
    }
}
