using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class GenerateAnimatedGif : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}

	public void Generate ()
	{
	}
}
