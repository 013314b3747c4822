/*
 * Shows the world level label and an experience bar, and animates the bar from the last seen
 * experience to the current one. Start applies any level-up to UserData, stores the new experience
 * as the seen value and draws the old state. After a half-second delay PlayAnimation sets
 * isAnimStart, which lets Update drive OnAnimation. When the animation finishes it broadcasts
 * ANIMATION_FINISH and redraws from UserData.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

// 상단 중앙 월드 레벨, 경험치 UI
public class WorldLevelUI : MonoBehaviour {

	public UILabel lb_world_level;
    public UISlider slider_exp;

	float anim_time;
	bool isAnimStart;
	long exp_old;
	long exp;
	long exp_max;

	int max_level = 6;

	float anim_time_length = 1f;

	public enum EVENT{
		ANIMATION_FINISH
	}

	void Start () {

		max_level = GetMaxLevel ();
		bool isLevelUp = false;

		int worldLevel = UserData.Instance.world_level;
		WorldBase worldBase = CSVData.GetWorldBase (worldLevel);
		exp_old = UserData.Instance.world_exp_old;
		exp = UserData.Instance.world_exp;
		exp_max = worldBase.NextExp;


		// The bar target is capped at the threshold, so any surplus still ends at a full bar.
		if (exp > worldBase.NextExp) {
			exp = worldBase.NextExp;
		} 
		
		if (worldBase.NextExp <= UserData.Instance.world_exp) {
			// Below the top level, the level rises by one and experience resets to 0, dropping any
			// surplus; at the top level, experience is held at the threshold.
			if (max_level > UserData.Instance.world_level) {
				//월드레벨업
				isLevelUp = true;
				UserData.Instance.world_level++;
				UserData.Instance.world_exp = 0;
			} else {
				UserData.Instance.world_exp = worldBase.NextExp;
			}
		}
		UserData.Instance.world_exp_old = UserData.Instance.world_exp;


		SetWorldLevel (worldLevel, exp_old, worldBase.NextExp);
		if(exp != exp_old)
		{
			if (!gameObject.activeInHierarchy)
				return;
            StartCoroutine (IE_Animation (isLevelUp));
		}
	}

	int GetMaxLevel(){
		int listCount = CSVData.GetListCount (CSVData.KEY.World);
		// Looks up the entry keyed by the row count and returns its Level.
		WorldBase world = CSVData.GetWorldBase (listCount);
		return world.Level;
	}

	void Update () {

		if (isAnimStart)
			OnAnimation ();
	}

    IEnumerator IE_Animation(bool isLevelUp)
    {
        yield return new WaitForSeconds(0.5f);

        if (gameObject.activeInHierarchy)
        {
            PlayAnimation();
        }
    }

	void PlayAnimation(){
		anim_time = 0;
		isAnimStart = true;
	}

	void OnAnimation(){

		// Samples before stepping; e.g. with exp_old 20 and exp 80, an anim_time of 0.5 shows 50.
		float valueDash = Mathf.Lerp (exp_old, exp, anim_time);
		anim_time += Defines.timeScale;

		if (anim_time >= anim_time_length) {
			anim_time = anim_time_length;
			isAnimStart = false;
		}

		SetSlideExp ((long)valueDash, exp_max);

		// Exact equality works because the clamp above sets anim_time to anim_time_length.
		if (anim_time == anim_time_length) {
			UpdateExpUI ();
		}
	}

	void UpdateExpUI(){
		EventManager.Broadcast (EVENT.ANIMATION_FINISH);

		WorldBase worldBase = CSVData.GetWorldBase (UserData.Instance.world_level);
		SetWorldLevel (UserData.Instance.world_level, UserData.Instance.world_exp, worldBase.NextExp);
	}

	void SetWorldLevel(int level, long exp, long exp_max){

		string wolrdLv = KiwiDefines.GetWorldLevel (level);

        SetSlideExp(exp, exp_max);
		lb_world_level.text = wolrdLv;
	}

    void SetSlideExp(long exp, long exp_max)
    {
        if (exp == 0)
        {
            slider_exp.value = 0;
        }
        else
        {
            slider_exp.value = (float)exp / (float)exp_max;
        }
    }
}
