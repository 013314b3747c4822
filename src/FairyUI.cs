/*
 * Displays one fairy's portrait, level and growth stage from a FairyBase, toggling growth icons
 * and effects by its Grow value of 1 to 3. UpdateUI applies new data but ignores a repeat call
 * with the same object. LevelUPEffect animates the current stage's slot after a delay, and
 * pressing the portrait plays a sound and a shake. OnLocalize runs on language change and reads
 * data, so it expects UpdateUI to have run first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FairyUI : MonoBehaviour {
    public UITexture tex_fairy;
    public GameObject btn_fairy;
    public UILabel lb_level;
	public UILabel lb_grow;
	public GameObject growEffect1;
	public GameObject growEffect2;
	public GameObject growEffect3;
	public GameObject slotEffect1;
	public GameObject slotEffect2;
	public GameObject slotEffect3;

	public UISprite iconGrow1;
	public UISprite iconGrow2;
	public UISprite iconGrow3;

	private FairyBase data;
 
	// Use this for initialization
	void Start () {
		EventManager.AddListener(GlobalOption.Event.Localize, OnLocalize);

		if(btn_fairy!=null)
            UIEventListener.Get(btn_fairy).onPress = OnPressFairy;
	}

    private void OnPressFairy(GameObject go, bool isPress) {
        // Finishes any running tween on the portrait first, so repeated presses do not stack
        // shakes.
        ShortcutExtensions.DOComplete(tex_fairy.gameObject.transform, false);

        // Only the release triggers the sound and the shake.
        if(isPress) {
        } else {
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.FairyTouch);
            ShortcutExtensions.DOShakeScale(tex_fairy.gameObject.transform, 1, 0.5f, 7, 90);
        }
    }

	private void UpdateTexture() {
		if(string.IsNullOrEmpty(data.Texture))
			return;
		
		// Loads the texture from Resources under Images, in a folder named after the data key.
		string path = "Images/"+data.key.ToString()+"/"+data.Texture;

		tex_fairy.mainTexture = Resources.Load(path) as Texture2D;
		tex_fairy.MakePixelPerfect();
	}

	public void LevelUPEffect() {
		if(data==null)
			return;

		StartCoroutine(IE_SlotEffect());
	}

	private IEnumerator IE_SlotEffect() {
		// Shows the current stage icon as inactive and restores it after the slot effect, so it
		// flashes over about 1.2 seconds.
		SetGrowUI(data.Grow, false);

		yield return new WaitForSeconds(1);

		if(slotEffect1 != null)
			slotEffect1.SetActive(data.Grow==1);

        if(slotEffect2 != null)
		slotEffect2.SetActive(data.Grow==2);

		if(slotEffect3 != null)
		slotEffect3.SetActive(data.Grow==3);

		yield return new WaitForSeconds(0.2f);

		SetGrowUI(data.Grow, true);
	}

	public void UpdateUI(FairyBase data) {
		if(data==null)
			return;

		// The same instance counts as unchanged, so values changed on that object are not redrawn
		// here.
		if(this.data==data)
			return;

		this.data = data;

        if(lb_level != null)
		    lb_level.text = string.Format("{0}", data.Level);

		SetGrowUI(1, data.Grow >= 1);
		SetGrowUI(2, data.Grow >= 2);
		SetGrowUI(3, data.Grow >= 3);

		if(lb_grow != null)
			lb_grow.text = string.Format("{0}단계", data.Grow);

		if(growEffect1!=null) {
			growEffect1.SetActive(true);

			// Scale grows by 0.01 per level from 0.5 and is capped at 1. For example, level 30
			// gives 0.8, and level 50 or higher gives 1.
			float scale = 0.5f + (data.Level * 0.01f);
			if(scale > 1f)
				scale = 1f;

			growEffect1.transform.localScale = VectorUtil.scale2D(scale);
		}

		if(growEffect2!=null)
			growEffect2.SetActive(data.Grow > 1);

		if(growEffect3!=null)
			growEffect3.SetActive(data.Grow > 2);

		if(slotEffect1!=null)
			slotEffect1.SetActive(false);

        if(slotEffect2!=null)
		slotEffect2.SetActive(false);

		if(slotEffect3!=null)
		slotEffect3.SetActive(false);

		UpdateTexture();

		OnLocalize();
	}

	private void OnLocalize() {
		if(lb_grow != null)
			lb_grow.text = string.Format(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_FairyUI_Grow_Step), data.Grow);
	}

	/// <summary>
	/// Grow values other than 1 to 3 match no icon and are ignored.
	/// </summary>
	private void SetGrowUI(int grow, bool isActive) {
		UISprite getIcon = null;
		if(grow==1) {
			getIcon = iconGrow1;
		} else if(grow==2) {
			getIcon = iconGrow2;
		} else if(grow==3) {
			getIcon = iconGrow3;
		}

		if(getIcon==null)
			return;

		if(isActive) {
			getIcon.spriteName = "lobby_characterstep01";
		} else {
			getIcon.spriteName = "lobby_characterstep02";
		}
	}
}
