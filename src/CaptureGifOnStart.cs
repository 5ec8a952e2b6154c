using UnityEngine;

public class CaptureGifOnStart : MonoBehaviour {
    public string dir = "gifs";
    public string name = "gif";
    public int frames = 30;
    public float frameRate = 10;
    public int height = 640;
    public float aspect = (4.0f / 3.0f);
    void Start() {
        // Width comes from height times aspect and is truncated: 640 at 4:3 gives 853.
        CaptureTheGIF.Instance.Capture(frames, (int)(aspect * height), height, frameRate, dir, name, false);
    }
}
