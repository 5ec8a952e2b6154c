using UnityEngine;

public class CameraSnapshot 
{
	/// <summary>
	/// The caller owns the returned texture; the active render texture is restored afterwards.
	/// </summary>
	public Texture2D GetRTPixels(RenderTexture rt)
	{
		
		// Remember currently active render texture
		RenderTexture currentActiveRT = RenderTexture.active;
		
		// Set the supplied RenderTexture as the active one
		RenderTexture.active = rt;
		
		// Create a new Texture2D and read the RenderTexture image into it
		Texture2D tex = new Texture2D(rt.width, rt.height);
		tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
	
		// Restore previously active render texture
		RenderTexture.active = currentActiveRT;
		return tex;
	}
	
	/// <summary>
	/// The texture's own size sets the render size; neither mask argument is used, and the camera
	/// keeps its current culling mask.
	/// </summary>
	public static void Render(Camera snapshotCamera, ref Texture2D texture, LayerMask cullingMask, LayerMask _cullingMask, bool screenshot = true, int depth = 1) {
		RenderTexture cachedRenderTexture = RenderTexture.active;
		
		var previousMask = snapshotCamera.cullingMask;
		var previousTarget = snapshotCamera.targetTexture;
		var cachedCameraState = snapshotCamera.enabled;
		int width = texture.width;
		int height = texture.height;

		var snapshotTexture = RenderTexture.GetTemporary (width, height, 24);
		// The camera is disabled so it renders only through the manual Render call, not in the
		// normal frame.
		snapshotCamera.enabled = false;
		snapshotCamera.targetTexture = snapshotTexture;
		
		RenderTexture.active = snapshotTexture;
		snapshotCamera.Render();
		texture.ReadPixels(new Rect (0, 0, width, height), 0, 0);
		
		// Apply uploads the read pixels to the GPU without rebuilding mipmaps.
		texture.Apply (false, false);
		
		snapshotCamera.targetTexture = previousTarget;
		snapshotCamera.cullingMask = previousMask;
		
		// Revert RenderTexture for regular screenshotting purposes.
		// When called from Unity rendering, this will fail since it will throw everything onto a black buffer.
		if (screenshot)
			RenderTexture.active = cachedRenderTexture;
		
		// Jump prevention.
		snapshotCamera.enabled = cachedCameraState;
		
		// Free up the memory.
		RenderTexture.ReleaseTemporary(snapshotTexture);
	}
	
	public static Texture2D Render(Camera snapshotCamera, int width, int height, LayerMask cullingMask, int depth = 1)
	{
		var texture = new Texture2D(width, height, TextureFormat.RGB24,true); 		
		// Here depth binds to the second mask parameter, so screenshot and depth keep their
		// defaults.
		Render(snapshotCamera, ref texture, cullingMask, depth);

		return texture as Texture2D;
	}
}
