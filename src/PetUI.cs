/*
 * Shows one pet slot in one of four exclusive states, chosen from the player's fairy level and
 * world level. For pets past WAIT it also fills in the level, growth-step icons and portrait
 * texture. UpdateUI(kind) picks the state and toggles the four state roots, then hands the fairy's
 * data to UpdateUI(FairyBase), which caches it so LevelUPEffect can later animate the current
 * growth step. OnLocalize reuses the cached store entry to rebuild the lock text whenever the
 * localize event fires.
 */
using UnityEngine;
using System.Collections;

public class PetUI : MonoBehaviour {
	/// <summary>
	/// The value selects which one of go_wait, go_lock, go_unlock and go_active is shown.
	/// </summary>
	public enum STATUS { 
        WAIT = 0,
        LOCK,
        UNLOCK,
        ACTIVE
    }
	
	public GameObject go_wait;
    public GameObject go_lock;
    public GameObject go_unlock;
    public GameObject go_active;

    public UILabel lb_lock;
    public UITexture tex_fairy;

    public UILabel lb_level;
    public GameObject slotEffect1;
    public GameObject slotEffect2;
    public GameObject slotEffect3;
    public UISprite iconGrow1;
    public UISprite iconGrow2;
    public UISprite iconGrow3;
    public UISprite icon_pet_lock;

    /// <summary>
    /// Last fairy passed to UpdateUI(FairyBase); it is compared by reference to skip repeat
    /// refreshes and is read by the level-up effect.
    /// </summary>
    FairyBase data;
    /// <summary>
    /// Set by UpdateUI(kind); OnLocalize does nothing while it is null.
    /// </summary>
    PetStoreBase store_base;

    public STATUS status { get; set; }

	// Use this for initialization
	void Start () {
        // Registered so the lock text is rebuilt when the language changes.
        EventManager.AddListener(GlobalOption.Event.Localize, OnLocalize);
	}

    void UpdateTexture() {
        if (string.IsNullOrEmpty(data.Texture)) {
            return;
        }

        // Textures load from a Resources folder named after the fairy's key, e.g. key X with
        // texture "a" loads "Images/X/a".
        string path = string.Format("Images/{0}/{1}", data.key.ToString(), data.Texture);

        tex_fairy.mainTexture = Resources.Load<Texture2D>(path);
        tex_fairy.MakePixelPerfect();
    }

    public void UpdateUI(KiwiDefines.FAIRY_KIND kind) {
        // Converts by enum name, so PetStoreBase.KIND needs a member with the same name as each
        // FAIRY_KIND passed in; Enum.Parse throws otherwise.
        PetStoreBase.KIND store_kind = (PetStoreBase.KIND)System.Enum.Parse(typeof(PetStoreBase.KIND), kind.ToString());
        store_base = UserData.Instance.GetPetStoreBase(store_kind);

        int level = UserData.Instance.GetFairyLevel(kind);
		
        // Level -1 means the pet is not available yet, 0 means it is not owned, and a positive
        // level means it is owned.
        if (level == -1) {
            status = STATUS.WAIT;   // Coming soon
        }
        else if (level == 0) {  // Lock or Unlock
            // Unlocks once the world level reaches the required level, e.g. required 3 with world
            // level 3 gives UNLOCK, with world level 2 gives LOCK.
            if (store_base.UnLockWorldLevel <= (int)UserData.Instance.world_level) {
                status = STATUS.UNLOCK;
            }
            else {
                status = STATUS.LOCK;

                if (icon_pet_lock != null) {
                    // The sprite name comes from the enum name, e.g. kind X gives "X_lock".
                    icon_pet_lock.spriteName = string.Format("{0}_lock", kind);
                    icon_pet_lock.MakePixelPerfect();
                }

                OnLocalize();
            }
        }
        else {
            status = STATUS.ACTIVE;
        }

        go_wait.SetActive(status == STATUS.WAIT);
        go_unlock.SetActive(status == STATUS.UNLOCK);
        go_lock.SetActive(status == STATUS.LOCK);
        go_active.SetActive(status == STATUS.ACTIVE);
        
        // WAIT skips the fairy data, so the cached data, level label and texture keep their
        // earlier values.
        if (status == STATUS.WAIT) {
            return;
        }

        UpdateUI(UserData.Instance.GetFairyBase(kind));
    }
	
	void OnLocalize () {
        if (store_base == null) {
            return;
        }

        // The level is wrapped in a color tag so the label shows it highlighted, then inserted
        // into the localized format string.
        string world_level = string.Format("[FF9D4F]{0}[-]", KiwiDefines.GetWorldLevel(store_base.UnLockWorldLevel));

        lb_lock.text = string.Format(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Pet_Unlock_Purification), 
                    world_level);
	}
	
    public void LevelUPEffect() {
        // Nothing to animate until UpdateUI(FairyBase) has cached data.
        if (data == null) {
            return;
        }

        StartCoroutine(IE_SlotEffect());
    }

    IEnumerator IE_SlotEffect() {
        // Turns the current step off, waits 1 s, shows the matching slot effect, then turns the
        // step on 0.2 s later; a Grow outside 1..3 changes no icon or effect.
        SetGrowUI(data.Grow, false);
        yield return new WaitForSeconds(1f);
        slotEffect1.SetActive(data.Grow == 1);
        slotEffect2.SetActive(data.Grow == 2);
        slotEffect3.SetActive(data.Grow == 3);

        yield return new WaitForSeconds(0.2f);
        SetGrowUI(data.Grow, true);
    }

    public void UpdateUI(FairyBase data) {
        if (data == null) {
            return;
        }

        // Reference check: passing the same instance again skips everything, including the effect
        // reset, while a new instance with equal values still refreshes.
        if (this.data == data) {
            return;
        }
        this.data = data;

        if (lb_level != null) {
            lb_level.text = string.Format("{0}", data.Level);
        }

        // Steps fill up to Grow, e.g. Grow 2 turns steps 1 and 2 on and step 3 off.
        SetGrowUI(1, data.Grow >= 1);
        SetGrowUI(2, data.Grow >= 2);
        SetGrowUI(3, data.Grow >= 3);

        // Clears any slot effect left on by an earlier LevelUPEffect.
        if (slotEffect1 != null) {
            slotEffect1.SetActive(false);
        }
        if (slotEffect2 != null) {
            slotEffect2.SetActive(false);
        }
        if (slotEffect3 != null) {
            slotEffect3.SetActive(false);
        }

        UpdateTexture();
        OnLocalize();
    }

    /// <summary>
    /// Maps 1..3 to the three icons; any other value or an unassigned icon leaves everything
    /// unchanged.
    /// </summary>
    void SetGrowUI(int grow, bool isActive) {
        UISprite icon = null;
        
        if (grow == 1) {
            icon = iconGrow1;
        }
        else if (grow == 2) {
            icon = iconGrow2;
        }
        else if (grow == 3) {
            icon = iconGrow3;
        }

        if (icon == null) {
            return;
        }

        if (isActive) {
            icon.spriteName = "lobby_characterstep01";
        }
        else {
            icon.spriteName = "lobby_characterstep02";
        }
    }
}
