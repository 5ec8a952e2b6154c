/*
 * Activates a list of gameplay objects one by one after a delay. While debug is on, it appends a
 * trace of Start, Update, LateUpdate and trigger-stay calls to a text file named after the loaded
 * level. The EnableTimer coroutine started in Start does the staged activation and then turns
 * debug off, which stops all further logging.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;

public class PhyicsAnalysis : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _gamePlayObjects;

    [SerializeField]
    private float _enableAfter = 1.0f;

    [SerializeField]
    private float _perObjectDelay = 0.1f;

    private Rigidbody[] rbs;
    public bool debug = true;
    private string filePath;

    //debug
    private int triggerCounter;
    private int updateCounter;
    private int fixedUpdateCounter;


    private void Start()
    {
        if (debug)
        {
            // A relative path, so the file resolves against the working directory; AppendAllText
            // creates it on the first write.
            filePath = Application.loadedLevelName + "_progress.txt";
            string append = "/////////// \n" +
                "Start() \n";
            File.AppendAllText(filePath, append);
        }

        StartCoroutine(EnableTimer());
    }

    private void OnTriggerStay(Collider other)
    {
        if (debug)
        {
            string append = "OnTriggerStay(" + triggerCounter + ") \n";
            triggerCounter++;
            File.AppendAllText(filePath, append);
        }
    }

    private void Update()
    {
        if (debug)
        {
            string append = "Update(" + updateCounter + ") \n";
            updateCounter++;
            File.AppendAllText(filePath, append);
        }
    }

    private void LateUpdate()
    {
        if (debug)
        {
            string append = "LateUpdate(" + fixedUpdateCounter + ") \n";
            fixedUpdateCounter++;
            File.AppendAllText(filePath, append);
        }
    }

    IEnumerator EnableTimer()
    {
        yield return new WaitForSeconds(_enableAfter);
        string append = "Enabling _gamePlayObjects \n";
        if (debug) File.AppendAllText(filePath, append);

        yield return new WaitForSeconds(0.1f);

        // With debug on, each object waits _perObjectDelay plus 0.1 seconds. With _enableAfter 1,
        // _perObjectDelay 0.1 and three objects, they activate at 1.3, 1.5 and 1.7 seconds,
        // against 1.2, 1.3 and 1.4 with debug off.
        foreach (var go in _gamePlayObjects)
        {
            yield return new WaitForSeconds(_perObjectDelay);

            if(debug)
            {
                append = "Enabling " + go.ToString() + "\n";
                File.AppendAllText(filePath, append);

                yield return new WaitForSeconds(0.1f);

                append = "All gameplay objects enabled \n";
                File.AppendAllText(filePath, append);
            }

            go.SetActive(true);
        }

        debug = false;
    }
}
