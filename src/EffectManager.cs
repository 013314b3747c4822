using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
	public enum NAME
	{
		ARCANE_TWIRL,
		SKULL_EFFECT,
		ARTFACT_EFFECT1,
		FEVER_FAIRY,
		FEVER_ON,
		FIREWORKS,
		LEVEL_UP_REACT,
	}

	private static EffectManager instance = null;

	/// <summary> The scene's effect manager; made on first use when the scene has none. </summary>
	public static EffectManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("EffectManager");
				instance = go.AddComponent<EffectManager>();
			}
			return instance;
		}
	}

	private List<EffectObject> effectList = new List<EffectObject>();

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// Places the effect at pos under parent. The effect is a blank object standing for the
	/// particle: it lives liveTime seconds (-1 until StopEmit).
	/// </summary>
	public EffectObject Play(NAME name, Vector3 pos, GameObject parent, RenderQueueModifier.renderType type, bool isLoop)
	{
		GameObject go = new GameObject(name.ToString());

		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localScale = Vector3.one;
		go.transform.position = pos;

		EffectObject effect = go.AddComponent<EffectObject>();
		effect.liveTime = -1f;

		effectList.RemoveAll(item => item == null);
		effectList.Add(effect);

		return effect;
	}

	public void StopAll()
	{
		for (int i = 0; i < effectList.Count; i++)
		{
			if (effectList[i] != null)
			{
				effectList[i].StopEmit();
			}
		}
		effectList.Clear();
	}
}
