/*
 * When G is pressed, the textures in Frames are encoded into a GIF in the system temp folder,
 * named after this object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;

public class ManualGifGen : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	public List<Texture2D> Frames = new List<Texture2D>();
	public int frameRate = 15;
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.G))
		{
			var outputStream = CaptureTheGIF.MakeFile(Path.GetTempPath(), this.name);			
			// With frameRate 15, each frame is shown for 1/15 s, about 0.067 s.
			CaptureTheGIF.Instance.MakeGif (Frames, 1f/frameRate, outputStream, true);
		}
	}
}
