/*
 * Sets up HOTween at Start and turns on its overwrite manager.
 */
using UnityEngine;
using Holoville.HOTween;

public class CoreInit : MonoBehaviour 
{
    void Start()
    {
        HOTween.Init(false, false, true);

        HOTween.EnableOverwriteManager(true);
    }
}
