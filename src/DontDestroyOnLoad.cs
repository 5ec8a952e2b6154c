/*
 * Marks its GameObject in Awake so scene loads keep it.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour 
{

    void OnEnable ()
    {
    }

    void Awake ()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

}
