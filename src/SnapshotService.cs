/*
 * Keeps the game and polaroid snapshot cameras and their layer masks, renders them into textures
 * through CameraSnapshot, and writes PNG files through a Texture2DPngWriter. It also holds the GIF
 * length and frame rate and a GIF-recording flag that is stored in PlayerPrefs. Start loads that
 * flag and hides the polaroid view.
 */
using System;
using UnityEngine;

public class SnapshotService : MonoBehaviour, IService, IGameService 
{
	public event Action<Texture2D> CapturedFull;
	
	[SerializeField]
	private Camera _gameSnapshotCamera;
	
    [SerializeField]
    private Camera _polaroidSnapshotCamera;

    [SerializeField]
    private LayerMask _everythingMask;

    [SerializeField]
    private LayerMask _noOverlayMask;
	
	public SnapshotPolaroidView SnapshotPolaroidView;
	
	//The GIF variables, and whether it is recording or not. Might have to go into generics settings menu.
	private bool _gifRecording = false;
	
	[SerializeField]private int _gifLengthInSeconds = 6;
	[SerializeField]private int _gifFramesPerSecond = 10; // 100 ms
	
	/// <summary>
	/// With the defaults, 10 frames per second for 6 seconds gives 60 frames; SnapshotCache uses
	/// this count as the size of its ring of frames.
	/// </summary>
	public int GifNumberOfFrames {
		get {
			return _gifFramesPerSecond *  _gifLengthInSeconds;	
		}
	}
	
	public int GifFramesPerSecond {
		get {
			return _gifFramesPerSecond;	
		}
	}
	
	public bool GifRecording {
		get {
			return _gifRecording;
		}
		// Writes 1 or 0 to PlayerPrefs, which SetGifRecordSettingOnGameStart reads back on the
		// next start.
		set{
			PlayerPrefs.SetInt(_gifRecordSettingString, value ? 1 : 0);
			_gifRecording = value;
		}
	}
	string _gifRecordSettingString = "GifRecordSetting";
	
	/// <summary>
	/// Recording is off when the key has never been stored.
	/// </summary>
	private void SetGifRecordSettingOnGameStart()
	{
		if (PlayerPrefs.HasKey (_gifRecordSettingString))
			_gifRecording = PlayerPrefs.GetInt (_gifRecordSettingString) == 1;
		else {
			_gifRecording =  false;
		}
	}
	
	[SerializeField]
	private Texture2DPngWriter m_pngWriter = new Texture2DPngWriter();
	
	/// <summary>
	/// Renders into a new RGB24 texture with mipmaps of the given size, then writes it to
	/// pngFilePath.
	/// </summary>
	public void CaptureFullscreen(int width, int height, string pngFilePath)
	{
		var texture = CameraSnapshot.Render(_gameSnapshotCamera, width/1, height/1, _everythingMask);
				
		m_pngWriter.ToFile(texture, pngFilePath, width, height);
	}
	
	public void CaptureFullscreen(ref Texture2D texture)
	{
		CameraSnapshot.Render(_gameSnapshotCamera,
		                        ref texture, 	
		                        _everythingMask,
						  		1);
	}
	
	/// <summary>
	/// The render uses out_texture's own width and height. When screenshot is false, the snapshot's
	/// temporary render texture stays active afterward.
	/// </summary>
	public void CapturePolaroidNoOverlays(ref Texture2D out_texture, int width, int height, bool screenshot = true)
	{
		CameraSnapshot.Render(_polaroidSnapshotCamera, ref out_texture, _noOverlayMask, 1,screenshot);
	}
	
	public void WritePng(string filePath, Texture2D texture, int width, int height)
	{
		m_pngWriter.ToFile(texture, filePath, width, height);
	}
	
	public void WritePng(string filePath, Texture2D texture)
	{
		m_pngWriter.ToFile(texture, filePath, texture.width, texture.height);
	}
	
	private void Start() 
	{
		SetGifRecordSettingOnGameStart ();
		SnapshotPolaroidView.gameObject.SetActive (false);
	}
}
