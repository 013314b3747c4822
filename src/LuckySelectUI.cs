/*
 * Fades an icon: PlayTween shows it fully, then Update lowers alpha by Defines.timeScale times
 * speed each frame down to zero, while OnSelect holds it fully visible.
 */
using UnityEngine;

public class LuckySelectUI : MonoBehaviour
{
	public UISprite icon;
	float alpha;
    bool isTween;
	float speed = 4f;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		SetAlpha(0f);
	}

	public void PlayTween()
	{
		SetAlpha(1f);
        isTween = true;
	}

	public void OnSelect()
	{
		SetAlpha(1f);
        isTween = false;
	}

	void SetAlpha(float a)
	{
		alpha = a;
		icon.alpha = alpha;
	}
		
	void Update()
	{
		if (!isTween)
			return;
		alpha -= Defines.timeScale * speed;
		if (alpha <= 0f)
		{
			alpha = 0f;
		}
		SetAlpha(alpha);
	}
}
