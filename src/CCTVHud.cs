using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class CCTVHud : MonoBehaviour {

    [SerializeField]
    private Text _timeDate;

    [SerializeField]
    private GameObject[] _blackBars;

    [SerializeField]
    private bool _isLooping = true;

    [SerializeField]
    private float _upTime = 0.7f;
    [SerializeField]
    private float _downTime = 0.7f;

    [SerializeField] private Camera _cam;

    [SerializeField] private RectTransform[] _hudItems;

    private bool isFlashing;

	// Use this for initialization
	void Start ()
    {
        isFlashing = true;

        foreach(RectTransform hi in _hudItems)
        {
            hi.gameObject.SetActive(false);
        }

        StartCoroutine(Flash());
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The clock shows the current UTC time and is refreshed every frame.
        _timeDate.text = DateTime.UtcNow.ToString("HH:mm dd/MM/yyyy");
        // The bars show only at aspect 1.7 and wider, e.g. 16:9 (1.78); 16:10 (1.6) hides them.
        if(_cam.aspect < 1.7f)
        {
            foreach (GameObject g in _blackBars)
            {
                g.SetActive(false);
            }
        }
        else
        {
            foreach(GameObject g in _blackBars)
            {
                g.SetActive(true);
            }
        }

        // isFlashing stops a second coroutine from starting while one runs; with looping off, only
        // the first flash from Start happens.
        if(!isFlashing && _isLooping)
        {
            isFlashing = true;
            StartCoroutine(Flash());
        }
	}

    /// <summary>
    /// One cycle: items stay hidden for _upTime, are shown for _downTime, then are hidden again.
    /// </summary>
    private IEnumerator Flash()
    {
        yield return new WaitForSeconds(_upTime);
        foreach(RectTransform hi in _hudItems)
        {
            hi.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(_downTime);
        foreach (RectTransform hi in _hudItems)
        {
            hi.gameObject.SetActive(false);
        }
        isFlashing = false;
    }
}
