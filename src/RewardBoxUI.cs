/*
 * Runs a timed reward box. Once the player has a best score, the box counts down until
 * UserData.reward_time reaches reward_time, then becomes claimable, plays an alarm once and, on
 * tap, grants a random item. Start sets the first state. After a 1.5 s startup delay, Update
 * re-checks the state every frame, toggles the visuals and writes the remaining mm:ss. Claiming
 * sets reward_time to zero, which the next Update turns back into a countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardBoxUI : MonoBehaviour {
	public enum KIND {
		DISABLE = 0,
		ACTIVE,
		DEACTIVE
	}

    public const int reward_time = 3600;    // 1시간(공개용) = 3600 / 5분 = 300
    public GameObject go_deactive;
    public GameObject go_active;
    public GameObject btn_reward;
    public UILabel lb_remain_time;

	/// <summary>
	/// Set in CheckON; DISABLE is never left afterward, because Update returns early for it.
	/// </summary>
	private RewardBoxUI.KIND kind;
	/// <summary>
	/// Limits the alarm to one play per ready period; claiming clears it.
	/// </summary>
	private bool isAlarm;
	
    /// <summary>
    /// Until this runs out, Update does nothing and the visuals keep their scene state.
    /// </summary>
    private float delay = 1.5f;

	void Start () {
        UIEventListener.Get(btn_reward).onClick = ClickReward;
		CheckON();
	}
	
	void CheckON() {
        // 게임오버 직후에도 저장된 점수가 보일경우 Enable
        // 게임오버 후 처음 접속했을 때는 bestscore = 0
		if (UserData.Instance.bestscore > 0) {
			if (UserData.Instance.reward_time >= reward_time) {
                kind = KIND.ACTIVE;
			}
			else {
                kind = KIND.DEACTIVE;
			}
		}
		else {
            kind = KIND.DISABLE;
		}
	}

    void UpdateButton() {
        go_active.SetActive(kind == KIND.ACTIVE);
        go_deactive.SetActive(kind == KIND.DEACTIVE);

        // The timer label is hidden when the box is disabled or already ready.
        lb_remain_time.gameObject.SetActive(kind != KIND.DISABLE && 
                                                UserData.Instance.reward_time < reward_time);
    }

    void ClickReward(GameObject go) {
        UserData.Instance.reward_time = 0;
        isAlarm = false;

        List<PopupRewardItem.KIND> kindList = new List<PopupRewardItem.KIND>();
        kindList.Add(PopupRewardItem.KIND.ITEM_10X);       // 10X
        kindList.Add(PopupRewardItem.KIND.ITEM_AUTO);       // Auto
        kindList.Add(PopupRewardItem.KIND.ITEM_X5);         // X5
        kindList.Add(PopupRewardItem.KIND.ITEM_Booster);    // Booster
        kindList.Add(PopupRewardItem.KIND.GEM);             // GEM

        // The integer Random.Range excludes its upper bound, so the index covers all five kinds
        // evenly and count is 1 to 3.
        int kindIndex = Random.Range(0, kindList.Count);
        int count = Random.Range(1, 4);     // 1~3

		int rand_name = Random.Range(0, 3);     // 0~2
		string reward_name = string.Empty;
		
		if (rand_name == 0)
		{
			reward_name = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_RewardBox1);
		}
		else if(rand_name == 1)
		{
			reward_name = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_RewardBox2);
		}
		else if(rand_name == 2)
		{
			reward_name = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_RewardBox3);
		}
		
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_REWARD_ITEM, kindList[kindIndex], count, reward_name);
    }
	
	void Update () {
        delay -= Time.deltaTime;

        if (delay > 0) {
            return;
        }

		if (kind == KIND.DISABLE) {
			return;
		}

		if (UserData.Instance.reward_time >= reward_time) {
            kind = KIND.ACTIVE;
		}
		else {
            kind = KIND.DEACTIVE;
		}

        UpdateButton();

		// For example, 3000 elapsed leaves 600, which shows as 10:00; any elapsed time at or past
		// reward_time clamps to 0 and triggers the alarm.
		float remain_time = (float)(reward_time - UserData.Instance.reward_time);

		if (remain_time <= 0) {
			remain_time = 0;
			PlaySoundAlarm();
		}
        System.TimeSpan current_time = Defines.GetRemainTime(remain_time);
        lb_remain_time.text = string.Format("{0:D2}:{1:D2}", 
                    current_time.Minutes, current_time.Seconds);
	}
	
	void PlaySoundAlarm() {
		if (isAlarm) {
			return;
		}

		isAlarm = true;
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.RewardItemAlarm);
        StartCoroutine(IE_SoundAdd());
	}

    IEnumerator IE_SoundAdd() {
        // The second sound follows the alarm half a second later.
        yield return new WaitForSeconds(0.5f);
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.NoteStar, 10f);
    }
}
