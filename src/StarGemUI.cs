/*
 * Keeps the star and gem counters in step with UserData and pulses their icons on request. Other
 * code reaches it through EventManager: UPDATE refreshes the counters, and PUNCH_GEM and
 * PUNCH_STAR scale-punch an icon. The optional shop button opens the gem shop menu.
 */
using UnityEngine;
using DG.Tweening;

// 별, 젬 상단에 항상 보이는 UI
// 별, 젬 갱신 시 이펙트도 여기서 처리
public class StarGemUI : MonoBehaviour {

    public NumberLongUI starN;
	public NumberUI gemN;

	public GameObject btn_shop;
	public GameObject icon_star;
	public GameObject icon_gem;


    public enum EVENT
    {
       PUNCH_GEM,
        PUNCH_STAR,
        UPDATE
    }

	void Start () {
        EventManager.AddListener(EVENT.PUNCH_GEM, PunchGem);
        EventManager.AddListener(EVENT.PUNCH_STAR, PunchStar);

		if (btn_shop != null) {
			UIEventListener.Get(btn_shop).onClick = ClickShop;
		}

		EventManager.AddListener (EVENT.UPDATE, UpdateUI);
	   
	}

	void PunchGem(){
        if (icon_gem == null)
            return;

		// Completing any running tween first makes a new punch start from the rest scale rather
		// than from the middle of a previous punch.
		icon_gem.transform.DOComplete ();
		icon_gem.transform.DOPunchScale (VectorUtil.scale2D (1f), 0.3f, 1, 0.1f);
	}

	void PunchStar(){
        if (icon_star == null)
            return;

		icon_star.transform.DOComplete ();
		icon_star.transform.DOPunchScale (VectorUtil.scale2D (1f), 0.3f, 1, 0.1f);
	}

	void OnEnable()
	{
        if (starN != null)
        {
            // Enabling assigns holdvalue, whereas UPDATE events assign value.
            starN.holdvalue = UserData.Instance.star;
        }
        if (gemN != null)
        {
			// The gem total is cast to int for NumberUI, while the star count goes to NumberLongUI
			// uncast.
			gemN.holdvalue = (int)UserData.Instance.gem;
        }
	}

	void UpdateUI(){

        if (starN != null)
        {
            starN.value = UserData.Instance.star;
        }
        if (gemN != null)
        {
			gemN.value = (int)UserData.Instance.gem;
        }

		// Each refresh also asks AlarmUI to update.
		EventManager.Broadcast (AlarmUI.EVENT.UPDATE);
	}

	void ClickShop(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast (LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP_GEM);
	}
}
