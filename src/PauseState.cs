/*
 * Start and Update have empty bodies, so this component adds no behaviour.
 */
using Engine.Systems.FSM;
using ZenriVik.UI;
using UnityEngine;

public class PauseState : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
