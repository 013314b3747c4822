// The game screen in place of its scene file: SceneGame (its root shown on "SceneLoaded") with GameManager on that
// root, the play area and HUD under gameMain, the popups (closed), the background spawners, the pools with their
// item prefabs, and placeholder clips whose events the code listens for.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the whole game screen before the game runs. The SceneGame behaviour goes on the top
	/// object and GameManager on its root child, so the manager is hidden and shown together with
	/// everything under that root.
	/// </summary>
	static void BuildGameScene()
	{
		GameObject top = new GameObject("SceneGame");
		SceneGame scene = top.AddComponent<SceneGame>();
		scene.root = Child(top, "root");
		GameManager manager = scene.root.AddComponent<GameManager>();
		Child<EffectManager>(scene.root, "EffectManager");

		// Background spawners: stars that return to their pool on their clip's last event.
		GameObject background = Child(scene.root, "background");
		// Each star sits in the background spawner's pool. The star's AnimationEventObject is tied
		// to the listener on the star's own "anim" clip child, which Get finds even though Pool
		// will deactivate the star.
		BackgroundEffect backgroundEffect = Child<BackgroundEffect>(background, "backgroundEffect");
		GameObject backgroundStar = AnimatedPrefab("BackgroundStar");
		backgroundStar.AddComponent<AnimationEventObject>().animEvent = Get<AnimationEventListener>(backgroundStar);
		backgroundEffect.pool = Pool(backgroundEffect.gameObject, backgroundStar);
		// One spawn box is made from two corner transforms under the spawner: local (-300,-400)
		// and (300,400), so the box spans 600 by 800 around the spawner.
		TransformBox box = new TransformBox();
		box.go1 = Child(backgroundEffect.gameObject, "box_min").transform;
		box.go1.localPosition = new Vector3(-300, -400, 0);
		box.go2 = Child(backgroundEffect.gameObject, "box_max").transform;
		box.go2.localPosition = new Vector3(300, 400, 0);
		backgroundEffect.box_list = new List<TransformBox> { box };
		ShootingStarManager shootingStars = Child<ShootingStarManager>(background, "shootingStarManager");
		GameObject shootingStar = AnimatedPrefab("ShootingStar");
		shootingStar.AddComponent<ShootingStar>().animEvent = Get<AnimationEventListener>(shootingStar);
		shootingStars.pool = Pool(shootingStars.gameObject, shootingStar);

		// The play area and HUD, shown by ReadyGame.
		GameObject main = Child(scene.root, "gameMain");
		// These references are set before Host.Wire, which fills only fields that are still null.
		// Setting them here decides their names and parents; without it Wire would create each one
		// as a child of the manager's own object.
		manager.gameMain = main;
		manager.gameController = Child<GameController>(main, "gameController");
		manager.noteItemManager = Child<NoteItemManager>(main, "noteItemManager");
		manager.noteItemManager.pool = Pool(manager.noteItemManager.gameObject, NotePrefab());
		manager.fairyUI = Child<FairyUI>(main, "fairyUI");
		manager.scoreUI = Child<ScoreUI>(main, "scoreUI");
		manager.scoreUI.num_score = Child<NumberLongUI>(manager.scoreUI.gameObject, "num_score");
		manager.comboUI = Child<ComboUI>(main, "comboUI");
		// The combo label is nested under the combo UI's own "root" child. If Wire made it
		// instead, it would sit beside that root rather than inside it.
		manager.comboUI.root = Child(manager.comboUI.gameObject, "root");
		manager.comboUI.lb_combo = Child<UILabel>(manager.comboUI.root, "lb_combo");
		manager.timerUI = Child<TimerUI>(main, "timerUI");
		manager.cloudTimerUI = Child<CloudTimerUI>(main, "cloudTimerUI");
		manager.autoController = Child<AutoController>(main, "autoController");
		manager.gameEffectController = Child<GameEffectController>(main, "gameEffectController");
		manager.gameEffectController.circleEffect = Child<CircleEffect>(manager.gameEffectController.gameObject, "circleEffect");
		StarGetEffectManager starGet = Child<StarGetEffectManager>(manager.gameEffectController.gameObject, "starGetEffectManager");
		// Star pickups are single sprites whose sprite animation does not loop, kept in their own
		// pool under the star-get manager.
		GameObject starPrefab = new GameObject("StarGet");
		starPrefab.AddComponent<UISprite>().spriteName = "star_get";
		starPrefab.AddComponent<UISpriteAnimation>().loop = false;
		starGet.pool = Pool(starGet.gameObject, starPrefab);
		manager.gameEffectController.starGetEffectManager = starGet;
		GameArtifactUI artifacts = Child<GameArtifactUI>(main, "gameArtifactUI");
		// One sprite is added per ArtifactBase.KIND value, in the order Enum.GetValues returns
		// them (sorted by value). Each is named "artifact_" plus the kind name.
		foreach (ArtifactBase.KIND kind in System.Enum.GetValues(typeof(ArtifactBase.KIND)))
			artifacts.spriteList.Add(Child<UISprite>(artifacts.gameObject, "artifact_" + kind));
		// These buttons and icons are placed under gameMain so they show and hide with the play
		// area. The sprites they need are added after Wiring.
		manager.btn_pause = Child(main, "btn_pause");
		manager.btn_guide = Child(main, "btn_guide");
		manager.iconX5 = Child(main, "iconX5");
		manager.iconAuto = Child(main, "iconAuto");
		manager.autoController.tg_auto = Child<UIToggle>(manager.iconAuto, "tg_auto");
		manager.lb_heal = Child<UILabel>(main, "lb_heal");

		// The popups, closed until GameManager opens them.
		manager.popupGameStart = Child<PopupGameStart>(scene.root, "popupGameStart");
		manager.popupGameStart.bgPanel = Child<UIPanel>(manager.popupGameStart.gameObject, "bgPanel");
		manager.popupGameStart.fairyUI = Child<FairyUI>(manager.popupGameStart.bgPanel.gameObject, "fairyUI");
		// The start popup's one-second clip sends "End" at one second. Its listener is read from
		// the clip object that Clip created.
		manager.popupGameStart.anim = Clip(manager.popupGameStart.bgPanel.gameObject, "anim", 1f, new[] { "End" }, new[] { 1f });
		manager.popupGameStart.animEvent = manager.popupGameStart.anim.GetComponent<AnimationEventListener>();
		manager.popupGameGuide = Child<PopupGameGuide>(scene.root, "popupGameGuide");
		manager.popupItemSelect = Child<PopupItemSelect>(scene.root, "popupItemSelect");
		// This timer is created under the item-select popup but no field here points to it. It is
		// held only by its place in the hierarchy.
		Child<AutoTimerUI>(manager.popupItemSelect.gameObject, "autoTimer");
		manager.popupPause = Child<PopupPause>(scene.root, "popupPause");
		manager.popupRebirth = Child<PopupRebirth>(scene.root, "popupRebirth");
		manager.popupGameResult = Child<PopupGameResult>(scene.root, "popupGameResult");
		manager.popupGameResult.scoreN = Child<NumberLongUI>(manager.popupGameResult.gameObject, "scoreN");
		manager.popupGameResult.bonusN = Child<NumberUI>(manager.popupGameResult.gameObject, "bonusN");
		Child<AutoTimerUI>(manager.popupGameResult.gameObject, "autoTimer");

		// Fills every remaining null reference under the scene. Fields set above are kept. A game
		// behaviour type already present in a loaded scene is linked rather than created again.
		Host.Wire(top);

		// What the scene file sets beyond the references.
		manager.comboUI.slder_fever.foregroundWidget = Child<UISprite>(manager.comboUI.slder_fever.gameObject, "foreground");
		manager.comboUI.slder_fever.value = 0;
		manager.timerUI.slider_timer_danger.gameObject.SetActive(false);
		PopupItemSelect items = manager.popupItemSelect;
		// Wire names each child after its field, so each icon's sprite name matches its field
		// name, for example "icon_x5".
		foreach (UISprite icon in new[] { items.icon_x5, items.icon_auto, items.icon_booster })
			icon.spriteName = icon.name;
		// Both guide tweens pulse between full size and 1.2 times in 0.3 seconds. They stay
		// disabled until the game starts them.
		foreach (TweenScale guide in new[] { manager.gameController.tw_guide_left, manager.gameController.tw_guide_right })
		{
			guide.from = Vector3.one;
			guide.to = new Vector3(1.2f, 1.2f, 1f);
			guide.style = UITweener.Style.PingPong;
			guide.duration = 0.3f;
			guide.enabled = false;
		}
		GameController control = manager.gameController;
		// Each button gets a sprite named after its object, so a tap finds a widget on it and
		// "show" lists it.
		foreach (GameObject button in new[] { control.btn_left, control.btn_left2, control.btn_right, control.btn_right2, manager.btn_pause, manager.btn_guide, manager.iconX5, manager.iconAuto })
			button.AddComponent<UISprite>().spriteName = button.name;
		foreach (APopup popup in new APopup[] { manager.popupGameStart, manager.popupGameGuide, manager.popupItemSelect, manager.popupPause, manager.popupRebirth, manager.popupGameResult })
		{
			// Every popup gets a "wall" widget carrying Wall. Then any "btn_" object inside it
			// that has no widget yet gets a sprite.
			Child<UIWidget>(popup.gameObject, "wall").gameObject.AddComponent<Wall>();
			foreach (Transform child in popup.GetComponentsInChildren<Transform>(true))
			{
				if (child.name.StartsWith("btn_") && child.GetComponent<UIWidget>() == null)
					child.gameObject.AddComponent<UISprite>().spriteName = child.name;
			}
			// Moves the wall, the buttons and everything Wire made beside the popup's root under
			// that root. The popup is then closed.
			IntoRoot(popup.gameObject, popup.root);
			popup.gameObject.SetActive(false);
		}
		// The root stays hidden until the scene is shown.
		scene.root.SetActive(false);
	}

	// A pool under owner whose items are copies of prefab (kept inactive under the pool, as an asset would be).
	static PoolManager Pool(GameObject owner, GameObject prefab)
	{
		// The pool's parent is the pool itself, so copies are created under it.
		PoolManager pool = Child<PoolManager>(owner, "pool");
		pool.parent = pool.transform;
		// Setting the parent with worldPositionStays false keeps the prefab's local position.
		// Deactivating it keeps the template from running or showing.
		prefab.transform.SetParent(pool.transform, false);
		prefab.SetActive(false);
		pool.prefabs = prefab;
		return pool;
	}

	// A note with one look per type, each a sprite whose depth NoteItem sets through DepthInfo.
	static GameObject NotePrefab()
	{
		// The note root carries a bare UIWidget. The six looks are sprite children that NoteItem
		// switches between.
		GameObject go = new GameObject("Note");
		go.AddComponent<UIWidget>();
		NoteItem note = go.AddComponent<NoteItem>();
		note.goStar = NoteLook(go, "goStar", "note_star");
		note.goFever = NoteLook(go, "goFever", "note_fever");
		note.goCloud = NoteLook(go, "goCloud", "note_cloud");
		note.goPoison = NoteLook(go, "goPoison", "note_poison");
		note.goTimeBonus = NoteLook(go, "goTimeBonus", "note_timebonus");
		note.goDoubleStar = NoteLook(go, "goDoubleStar", "note_doublestar");
		return go;
	}

	static GameObject NoteLook(GameObject note, string name, string sprite)
	{
		UISprite look = Child<UISprite>(note, name);
		look.spriteName = sprite;
		// DepthInfo points at the look's own sprite, which is the widget whose depth is changed.
		look.gameObject.AddComponent<DepthInfo>().widget = look;
		return look.gameObject;
	}

	// A sprite with a one-second clip that plays on enable; its last event (SetString) tells the spawner it is done.
	static GameObject AnimatedPrefab(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISprite>().spriteName = name;
		// Clip turns automatic play off, so it is turned back on here for each spawned copy.
		Clip(go, "anim", 1f, new[] { "End" }, new[] { 1f }).playAutomatically = true;
		return go;
	}
}
