/*
 * Sends a presented-on-plate signal to the game logic whenever any collider enters its trigger.
 */
using UnityEngine;
using Assets.Scripts.Core;
using ZenriVik;

public class GoalPlate : MonoBehaviour
{
	[SerializeField]
	private GameObject _victoryParticle;

	private void OnTriggerEnter(Collider other)
	{
		LTGame.Instance.GameLogic.SendSignal(new PresentedOnPlateSignal());
	}
}
