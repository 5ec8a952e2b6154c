using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Keeps a ring of reused 256x256 GIF frames and the latest snapshot.
/// </summary>
public class SnapshotCache : MonoBehaviour
{
	[SerializeField]
	private SnapshotService _snapshotService;
	
	public Texture2D CurrentGifFrame {
		get {
			// Throws if OnNewGifFrame has never been called, because the list is still empty.
			return _gifFrames[_lastGifFrame];	
		}
	}
	private int _lastGifFrame = 0;
	private Texture2D _currentSnapshot;
	private readonly List<Texture2D> _gifFrames = new List<Texture2D>();
	
	public void OnNewGifFrame() {
		//first fill up all the array for the gif with new textures
		if (_gifFrames.Count <  _snapshotService.GifNumberOfFrames) {
			_lastGifFrame = _gifFrames.Count;
			_gifFrames.Add(new Texture2D(256, 256, TextureFormat.RGB24, true));
		}
		//once the pictures are all filled up, start swapping the new textures in 
		//starting at the beginning of the array
		else {			
			_lastGifFrame = (_lastGifFrame + 1) %  _gifFrames.Count;
		}
	}
	
	public List<Texture2D> GifFramesList() {
		//Our images are stored in a cyclic array. We have to do skip to
		//the end of the array and then go back to the beginning and 
		//resort all the images into a list.
		if (_gifFrames.Count == 0)
			return new List<Texture2D>();
		
		var list = new List<Texture2D>();		
		// Starts just after the newest frame, so the oldest comes first and the newest slot itself
		// is left out: 60 slots give 59 frames.
		int index = (_lastGifFrame +  1)  %  _gifFrames.Count;
		while (_lastGifFrame !=  index) {
			list.Add(_gifFrames[index]);
			index = (index +  1)  %  _gifFrames.Count;
		} 
		return list;
	}
	
	public void CacheSnapshot(Texture2D snapshot)
	{
		_currentSnapshot = snapshot;
	}
	
	public Texture2D CurrentSnapshot()
	{
		return _currentSnapshot;
	}
	
	public void OutputGifAsFile()
	{
		var fileStream = CaptureTheGIF.MakeFile (Path.GetTempPath(), this.name);			
		CaptureTheGIF.Instance.MakeGif (GifFramesList(), 1f/_snapshotService.GifFramesPerSecond, fileStream, true);
	}

	protected void OnDestroy()
	{
		foreach (var texture in _gifFrames) {
			// The frames are created here, so they are destroyed here.
			Destroy(texture);
		}
		_gifFrames.Clear();
	}
}
