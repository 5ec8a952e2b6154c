using UnityEngine;

public class SetHUDCanvasCamera : MonoBehaviour {

    public Canvas Canvas;
	
	// Update is called once per frame
	void Update () {
        // Checks every frame until the game instance exists, then assigns the camera once.
        if (Canvas.worldCamera == null)
        {
            if (ZenriVik.LTGame.Instance != null)
            {
                Canvas.worldCamera = ZenriVik.LTGame.Instance.HUDCamera;
            }
        }
	}
}
