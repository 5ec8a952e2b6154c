/*
 * Adds _scoreValue to the game's deliciousness score only once, because m_consumed makes later
 * AddScore calls do nothing.
 */
using ZenriVik;
using UnityEngine;

public class PickupScore: MonoBehaviour
{
	[SerializeField]
	private float _scoreValue;

	private bool m_consumed;

	public void AddScore()
	{
	    if (m_consumed)
	    {
	        return;
	    }

	    LTGame.Instance.Score.AddDeliciousness(_scoreValue);

	    m_consumed = true;
	}
}
