/*
 * Shows or hides a notification badge (go_alarm) on one menu button. It decides by checking player
 * currencies, owned items and PlayFab data held in static fields, using the rule for the kind set
 * on the instance. Awake hides the badge first. The check then runs on each OnEnable, and on every
 * EVENT.UPDATE broadcast once Start has registered the listener. When the check passes and the
 * badge is not yet showing, a coroutine plays a sound and turns the badge on after a delay that
 * depends on kind.
 */
using UnityEngine;
using System.Collections;
using PlayFab.ClientModels;

public class AlarmUI : MonoBehaviour {
	public enum EVENT {
		UPDATE
	}

	public enum KIND {
		MENU_PET,
		MENU_ARTIFACT,
		MENU_SHOP,
		MENU_FRIENDS,
		MENU_RANK,
		FAIRY_LVUP
	}

	/// <summary>
	/// Picks which rule UpdateUI applies; each button instance sets its own.
	/// </summary>
	public KIND kind;
	public GameObject go_alarm;
	
	void Awake() {
		go_alarm.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		EventManager.AddListener(EVENT.UPDATE, UpdateUI);
	}

	void OnEnable() {
		UpdateUI();
	}

	/// <summary>
	/// Recomputes isAlarm from scratch on every call, so the badge goes off as soon as its
	/// condition stops holding.
	/// </summary>
	private void UpdateUI() {
		bool isAlarm = false;

		switch(kind) {
		case KIND.MENU_SHOP:
			if(!UserData.Instance.isFBLike && UserData.Instance.star > 0) {
				isAlarm = true;
			}
			break;
		case KIND.MENU_FRIENDS:
			if(PlayFabCenter.requestFriendsList != null && PlayFabCenter.requestFriendsList.FriendList != null && PlayFabCenter.requestFriendsList.FriendList.Count>0) {
				isAlarm = true;
			}
			break;
		case KIND.MENU_RANK:
			// The rank badge needs the reward timer to have run out and the first score entry to
			// have a position below 100 and a positive value.
			if(UserData.Instance.rank_reward_remain_time <= 0 && PlayFabCenter.currentScoreList != null && PlayFabCenter.currentScoreList.Count>0 && PlayFabCenter.currentScoreList[0].Position<100 && PlayFabCenter.currentScoreList[0].StatValue>0) {
				isAlarm = true;
			}
			break;
		case KIND.FAIRY_LVUP:
			FairyBase getFairyBase = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Fairy);
			if(UserData.Instance.star >= getFairyBase.LevelPrice) {
				isAlarm = true;
			}
			break;
		case KIND.MENU_ARTIFACT:
			// The badge lights if any artifact the player does not own yet is affordable in its
			// own currency (gem or star); owned ones are skipped by the continue.
			for(int i=0; i<CSVData.ArtifactList.Count; ++i) {
				ArtifactData getArtifactData = UserData.Instance.artifactList.Find(delegate(ArtifactData ArtifactData) { return ArtifactData.kind==CSVData.ArtifactList[i].GetKind(); } );

				if(getArtifactData!=null)
					continue;
				
				if(CSVData.ArtifactList[i].GetPriceKind()==ArtifactBase.PRICE_KIND.GEM) {
					if(UserData.Instance.gem >= CSVData.ArtifactList[i].Price) {
						isAlarm = true;
					}
				} else {
					if(UserData.Instance.star >= CSVData.ArtifactList[i].Price) {
						isAlarm = true;
					}
				}
			}
			break;
		case KIND.MENU_PET:
			// Only pets with a level above zero are checked; any one affordable level-up price is
			// enough.
			if(UserData.Instance.pet1Level>0) {
				getFairyBase = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet1);
				if(UserData.Instance.star >= getFairyBase.LevelPrice) {
					isAlarm = true;
				}
			}

			if(UserData.Instance.pet2Level>0) {
				getFairyBase = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet2);
				if(UserData.Instance.star >= getFairyBase.LevelPrice) {
					isAlarm = true;
				}
			}

			if(UserData.Instance.pet3Level>0) {
				getFairyBase = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet3);
				if(UserData.Instance.star >= getFairyBase.LevelPrice) {
					isAlarm = true;
				}
			}

			if(UserData.Instance.pet4Level>0) {
				getFairyBase = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet4);
				if(UserData.Instance.star >= getFairyBase.LevelPrice) {
					isAlarm = true;
				}
			}
			break;
		}

		// Hiding happens at once but showing is deferred; checking go_alarm.activeInHierarchy
		// keeps a second coroutine from starting while the badge is already on.
		if(!isAlarm) {
			go_alarm.SetActive(false);
		} else if(gameObject.activeInHierarchy && go_alarm.activeInHierarchy==false) {
			// The delay offset is the enum index times 0.2 seconds. For example, MENU_SHOP (index
			// 2) waits 0.5 + 0.4 = 0.9 seconds, so badges on several buttons appear one after
			// another.
			StartCoroutine(IE_Alarm((int)kind * 0.2f));
		}
	}

	private IEnumerator IE_Alarm(float sec) {
		yield return new WaitForSeconds(0.5f+sec);

		if(!gameObject.activeInHierarchy) {
			StopCoroutine(IE_Alarm(sec));
		}

		// The sound argument is sec*10, which is the kind index times 2 (MENU_SHOP passes 4).
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.NoteStar, sec*10);

		go_alarm.SetActive(true);
	}
}
