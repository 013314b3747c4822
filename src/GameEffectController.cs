/*
 * Spawns particle effects through the shared EffectManager at the fairy, the big star or the
 * center marker, passing the big star or the fairy as the target object. Most effects get a
 * liveTime of 1 or 2. The fever-on effect is kept in a field with a liveTime of -1, so that
 * PlayFeverStop can stop its emission later.
 */
using DG.Tweening;
using UnityEngine;

public class GameEffectController : MonoBehaviour
{
	public GameObject fairy;
	public GameObject bigstar;
	public GameObject pos_center;

	public CircleEffect circleEffect;

	public StarGetEffectManager starGetEffectManager;


	private EffectObject feverON;

	public void PlayShotEffect ()
	{
		Vector3 pos_start = fairy.transform.position;
		Vector3 pos_end = bigstar.transform.position;

		EffectObject effect = EffectManager.Instance.Play (EffectManager.NAME.ARCANE_TWIRL, pos_start, bigstar, RenderQueueModifier.renderType.front, false);
		if (effect == null)
			return;

		// Moves the effect from the fairy to the big star over 0.5 seconds, then stops its
		// emission instead of giving it a liveTime.
		effect.transform
			.DOMove (pos_end, 0.5f)
			.OnComplete (effect.StopEmit);
	}

	public void PlaySkullEffect ()
	{
		EffectObject effect = EffectManager.Instance.Play (EffectManager.NAME.SKULL_EFFECT, fairy.transform.position, bigstar, RenderQueueModifier.renderType.front, false);
		if (effect == null)
			return;
		effect.liveTime = 1;
	}

	public void PlayRebirthEffect ()
	{
		EffectObject effect = EffectManager.Instance.Play (EffectManager.NAME.ARTFACT_EFFECT1, pos_center.transform.position, bigstar, RenderQueueModifier.renderType.front, false);
		if (effect == null)
			return;
		effect.liveTime = 1;
	}

	public void PlayFeverShot ()
	{
		EffectObject effect = EffectManager.Instance.Play (EffectManager.NAME.FEVER_FAIRY, fairy.transform.position, bigstar, RenderQueueModifier.renderType.front, false);
		if (effect == null)
			return;
		effect.liveTime = 2;
	}

	public void PlayFeverON ()
	{
		feverON = EffectManager.Instance.Play (EffectManager.NAME.FEVER_ON, fairy.transform.position, fairy, RenderQueueModifier.renderType.back, false);
		if (feverON == null)
			return;
		feverON.transform.localEulerAngles = new Vector3 (90, 0, 0);
		feverON.liveTime = -1f;
	}

	public void PlayFeverStop ()
	{
		if (feverON == null)
			return;
		feverON.StopEmit ();
	}

}
