/*
 * Runs an action after a delay in seconds. The action runs in a coroutine on the Scheduler that
 * Instance gets through Singleton.GetOrCreateComponent.
 */
using System;
using System.Collections;
using UnityEngine;

public class Scheduler : MonoBehaviour 
{
    public static Scheduler Instance
    {
        get
        {
            return Singleton.GetOrCreateComponent<Scheduler>();
        }
    }


    public static void Schedule(Action action, float delay)
    {
        Instance.Queue(action, delay);
    }

    public void Queue(Action action, float delay)
    {
        StartCoroutine(PerformActionRoutine(action, delay));
    }

    private IEnumerator PerformActionRoutine(Action action, float delay)
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the action until time
        // resumes.
        yield return new WaitForSeconds(delay);
        action.SafeInvoke();
    }

    public class Job
    {
        public Job()
        {
        }

        public void Add(Action action, float delay)
        {

        }


    } //end class
}
