/*
 * Builds a rocket under each forward and right anchor transform and fans a corner's two stick
 * values out to them. TryInit runs at most once, whether from Start or earlier from the zero-G
 * controller, and UpdateValues needs it to have run.
 */
using UnityEngine;

public class ZeroGCornerThruster : MonoBehaviour
{
	[SerializeField]
	private GameObject _breadRocketPrefab;
	[SerializeField]
	private Transform[] _forward;
	[SerializeField]
	private Transform[] _right;

	public GameObject BreadRocketPrefab
	{
		get { return _breadRocketPrefab; }
	}

	private BreadRocket[] _forwardRockets;
	private BreadRocket[] _sideRockets;

	protected void Start()
	{
		TryInit();
	}

	public void TryInit()
	{
		if (_forwardRockets == null)
		{
			_forwardRockets = CreateRocketsAt(_forward, _breadRocketPrefab, 1.0f);
			// Side rockets get half the sound modifier of forward ones.
			_sideRockets = CreateRocketsAt(_right, _breadRocketPrefab, 0.5f);
		}
	}

	private static BreadRocket[] CreateRocketsAt(Transform[] position, GameObject breadRocketPrefab, float sfxVolume)
	{
		BreadRocket[] ret = new BreadRocket[position.Length];
		
		for (var i = 0; i < position.Length; i++)
		{
			ret[i] = CreateRocketAt(position[i], breadRocketPrefab, sfxVolume);
		}

		return ret;
	}

	private static BreadRocket CreateRocketAt(Transform parent, GameObject breadRocketPrefab, float sfxVolume)
	{
		var instantiated = (GameObject)GameObject.Instantiate(breadRocketPrefab);
		Transform trans = instantiated.transform;
		// The rocket is parented to the anchor and reset to its origin, orientation and unit
		// scale, so the anchor alone places it.
		trans.parent = parent;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		var rocket = instantiated.GetComponent<BreadRocket>();
		rocket.TryInit(sfxVolume);
		return rocket;
	}

	public void UpdateValues(float horizontal, float forward)
	{
		foreach (var r in _forwardRockets)
		{
			r.Thrust = forward;
		}
		foreach (var r in _sideRockets)
		{
			r.Thrust = horizontal;
		}
	}
}
