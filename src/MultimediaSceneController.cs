/*
 * On Start, builds a sprite from the assigned texture, covering the whole texture with a centered
 * pivot, and shows it in the image.
 */
using UnityEngine;


public class MultimediaSceneController : MonoBehaviour
{
	public UnityEngine.UI.Image SampleImage;

	public Texture2D SampleTexture;

	void Start ()
	{
		this.SampleImage.sprite = Sprite.Create(this.SampleTexture, new Rect(0.0f, 0.0f, (float)this.SampleTexture.width, (float)this.SampleTexture.height), new Vector2(0.5f, 0.5f));
	}

	public void PickImage ()
	{

	}
	
	public void SaveScreenshot ()
	{

	}
}
