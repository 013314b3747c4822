/*
 * Shows the gift box button while UserData reports a lucky time and a video is available, and
 * plays a sound and a punch-scale when the button appears. Update makes the first check half a
 * second after the component starts; after that only EVENT.UPDATE triggers a check. Clicking looks
 * up the LuckyPick entry matching the stored lucky seed and broadcasts it to open the popup.
 */
using UnityEngine;
using DG.Tweening;

public class LuckyBoxUI : MonoBehaviour
{
    public GameObject btn_giftbox;
    float delay = 0.5f;
    bool isAlarm;
    
    void Awake()
    {
        btn_giftbox.SetActive(false);
    }

    void Update()
    {
        if (isAlarm)
            return;
        delay -= Time.deltaTime;
        if (delay <= 0)
        {
            UpdateUI();
        }
    }

    void Start()
    {
        EventManager.AddListener(LuckyBoxUI.EVENT.UPDATE, UpdateUI);
        UIEventListener.Get(btn_giftbox).onClick = ClickGiftBox;
    }

    void UpdateUI()
    {
        // Setting isAlarm here stops Update's countdown for good, whichever branch follows.
        isAlarm = true;
        if (UserData.Instance.isLuckyTime && Kiwi_Common.Instance.IsAVailVideo())
        {
            if (!btn_giftbox.activeInHierarchy)
            {
                PlaySoundAlarm();
                btn_giftbox.transform.DOPunchScale(VectorUtil.scale2D(1.01f), 0.5f, 1, 0.1f);
            }
            
            btn_giftbox.SetActive(true);
        }
        else
        {
            btn_giftbox.SetActive(false);
        }
    }

    void PlaySoundAlarm()
    {
        isAlarm = true;
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.LuckyPickAlarm);
    }

    void ClickGiftBox(GameObject go)
    {
        if (!UserData.Instance.isLuckyTime)
            return;
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
        LuckyPickBase data = CSVData.LuckyPickList.Find(LuckyPickBase => LuckyPickBase.Index == UserData.Instance.lucky_seed);
        EventManager.Broadcast<LuckyPickBase>(LobbyManager.EVENT.POPUP_LUCKY_PICK, data);
    }

    public enum EVENT
    {
        UPDATE,
    }
}
