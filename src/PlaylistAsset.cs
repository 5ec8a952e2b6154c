using UnityEngine;

public class PlaylistAsset : ScriptableObject
{
	public string[] Tracks;
		
	public string TrackName(uint index)
	{
		// An out-of-range index gives an empty string rather than throwing.
		return index < Tracks.Length ? Tracks[index] : string.Empty;
	}
	
	public void Play()
	{
		var ams = GameServices.Get<IAudioService>();
		var afs = GameServices.Get<IAudioFileService>();
		if(ams!=null && afs!=null)
		{
			// play	
			if(Tracks!=null && Tracks.Length>0)
			{
				var playlist = new AudioSequenceNode[Tracks.Length];
				for(int i=0; i<Tracks.Length; ++i)
				{
					playlist[i] = new AudioSequenceNode(Tracks[i]);
				}	
				// Each call creates a new looping player object; a null or empty track list plays
				// nothing.
				var go = new GameObject("MusicPlayer");
				var ap = go.AddComponent<AudioSequencePlayer>();
				ap.MixerGroup = afs.MusicGroup;
				ap.Loop = true;
				ap.Play(new AudioSequence(playlist));
			}
		}
		else
			Debug.LogWarning("PlaylistAsset.Play: AudioService is "+ams+", AudioFileService is "+afs);
	}		
}
