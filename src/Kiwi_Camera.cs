/*
 * A scene-persistent singleton renders its assigned camera offscreen into a new RGB texture of the
 * requested size.
 */
using UnityEngine;

public class Kiwi_Camera : MonoBehaviour
{
	public Camera camera;

	static Kiwi_Camera instance = null;
	public static Kiwi_Camera Instance
	{
		get{ return instance;}
	}

	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			return;
		}
		DontDestroyOnLoad(this);
	}
	
	public Texture2D TakeScreenshot(int width, int height)
	{
		if (width <= 0 || height <= 0) {
			return null;
		}
		
		// The camera object is active only while a capture runs.
		camera.gameObject.SetActive(true);
		
		Camera cam = camera;
		
		Texture2D image = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		RenderTexture renderTexture = new RenderTexture(width, height, 24);
		cam.targetTexture = renderTexture;
		cam.Render();
		
		// ReadPixels copies from the active render texture, so it must be set before the read.
		RenderTexture.active = renderTexture;
		image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		image.Apply(false);
		
		// The camera target and active texture are cleared before the temporary render texture is
		// destroyed; the caller keeps the returned texture.
		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(renderTexture);
		
		camera.gameObject.SetActive(false);
		
		return image;
	}
}
