/*
 * Shows the one of six background objects that matches the world level. When a CHANGE_LEVEL event
 * carries a new level, ChangeLevel fades the new object in and the old one out. UpdateLevel then
 * leaves only the current level's object active.
 */
using UnityEngine;

//월드 레벨에 따라 배경 이펙트
public class WorldLevelEffect : MonoBehaviour {

	public GameObject level_1;
	public GameObject level_2;
	public GameObject level_3;
	public GameObject level_4;
	public GameObject level_5;
	public GameObject level_6;

	public int level = 1;
	int level_old = 1;

	public enum EVENT{
		CHANGE_LEVEL
	}

	void Awake () 
	{
		SetLevel (level);
		EventManager.AddListener<int> (WorldLevelEffect.EVENT.CHANGE_LEVEL, ChangeLevel);
	}

	void ChangeLevel(int level){

		this.level = level;
		// Both objects are activated first so that they are visible together during the crossfade.
		GetGameObject (level).SetActive (true);
		GetGameObject (level_old).SetActive (true);
		
		if (level != level_old) {
			GetGameObject (level).GetComponent<UIWidget> ().alpha = 0;
			GetGameObject (level_old).GetComponent<UIWidget> ().alpha = 1;

			TweenAlpha.Begin(GetGameObject(level),1,1);
			TweenAlpha.Begin(GetGameObject(level_old),1,0).SetOnFinished(UpdateLevel);
		}

		// Remembers the shown level so the next change knows which object to fade out.
		level_old = level;

	}

	public void SetLevel(int level){
		this.level = level;
		UpdateLevel ();
	}

	void UpdateLevel(){
		level_1.SetActive (level == 1);
		level_2.SetActive (level == 2);
		level_3.SetActive (level == 3);
		level_4.SetActive (level == 4);
		level_5.SetActive (level == 5);
		level_6.SetActive (level == 6);
	}

	public GameObject GetGameObject(int level){

		switch (level) {
		case 1: return level_1;
		case 2: return level_2;
		case 3: return level_3;
		case 4: return level_4;
		case 5: return level_5;
		case 6: return level_6;
		// Any level outside 1 to 6 falls back to level_1.
		default : return level_1;
		}
	}
}
