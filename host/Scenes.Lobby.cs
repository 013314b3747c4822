// The lobby scene in place of its scene file: SceneLobby with its root, LobbyManager, the menus and popups (closed at
// start), the top bar, the widgets that only listen for events, the list item prefabs and the placeholder clips.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the lobby under a root that stays hidden. LobbyManager sits on its own child of that
	/// root, and the menus, popups and top bar sit under that child.
	/// </summary>
	static void BuildLobbyScene()
	{
		GameObject top = new GameObject("SceneLobby");
		SceneLobby scene = top.AddComponent<SceneLobby>();
		scene.root = Child(top, "root");
		GameObject root = scene.root;

		LobbyManager manager = Child<LobbyManager>(root, "LobbyManager");
		GameObject managerGo = manager.gameObject;
		manager.tex_world = Child<UITexture>(managerGo, "tex_world");
		WorldLevelEffect effect = Child<WorldLevelEffect>(managerGo, "WorldLevelEffect");
		// The six level markers are widgets that WorldLevelEffect holds as GameObjects.
		effect.level_1 = Child<UIWidget>(effect.gameObject, "level_1").gameObject;
		effect.level_2 = Child<UIWidget>(effect.gameObject, "level_2").gameObject;
		effect.level_3 = Child<UIWidget>(effect.gameObject, "level_3").gameObject;
		effect.level_4 = Child<UIWidget>(effect.gameObject, "level_4").gameObject;
		effect.level_5 = Child<UIWidget>(effect.gameObject, "level_5").gameObject;
		effect.level_6 = Child<UIWidget>(effect.gameObject, "level_6").gameObject;

		// The top bar shown over every menu.
		GameObject bar = Child(managerGo, "TopBar");
		StarGemUI starGem = Child<StarGemUI>(bar, "StarGemUI");
		starGem.starN = Child<NumberLongUI>(starGem.gameObject, "star");
		starGem.gemN = Child<NumberUI>(starGem.gameObject, "gem");
		Child<BannerPos>(bar, "BannerPos");
		// The banner anchor also carries NGUI's UIAnchor.
		Child<BannerAnchor>(bar, "BannerAnchor").gameObject.AddComponent<UIAnchor>();

		// Menus.
		GameObject menus = Child(managerGo, "Menus");
		// This chained assignment stores the menu both in the manager field and in a local that
		// later steps reuse.
		MenuLobby lobby = manager.menuLobby = Child<MenuLobby>(menus, "MenuLobby");
		// The UIPanel on the lobby menu is what the start popup is given as its menuLobby, set
		// further down.
		lobby.gameObject.AddComponent<UIPanel>();
		lobby.bestscoreN = Child<NumberLongUI>(lobby.gameObject, "bestscore");
		lobby.fairyUI = Child<FairyUI>(lobby.gameObject, "fairy");
		lobby.pet1 = Child<PetUI>(lobby.gameObject, "pet1");
		lobby.pet2 = Child<PetUI>(lobby.gameObject, "pet2");
		lobby.pet3 = Child<PetUI>(lobby.gameObject, "pet3");
		lobby.pet4 = Child<PetUI>(lobby.gameObject, "pet4");
		Child<ItemUI>(lobby.gameObject, "ItemUI");
		Child<RewardBoxUI>(lobby.gameObject, "RewardBoxUI");
		Child<LuckyBoxUI>(lobby.gameObject, "LuckyBoxUI");

		MenuPet pet = manager.menuPet = Child<MenuPet>(menus, "MenuPet");
		pet.fairy = Child<FairyUI>(pet.gameObject, "fairy");
		pet.pet1 = Child<PetUI>(pet.gameObject, "pet1");
		pet.pet2 = Child<PetUI>(pet.gameObject, "pet2");
		pet.pet3 = Child<PetUI>(pet.gameObject, "pet3");
		pet.pet4 = Child<PetUI>(pet.gameObject, "pet4");

		MenuArtifact artifact = manager.menuArtifact = Child<MenuArtifact>(menus, "MenuArtifact");
		// One ArtifactItem is made per KIND value, in value order. Each has its kind set and is
		// added to itemList, so item order follows the enum.
		foreach (ArtifactBase.KIND kind in System.Enum.GetValues(typeof(ArtifactBase.KIND)))
		{
			ArtifactItem item = Child<ArtifactItem>(artifact.gameObject, "artifact_" + kind);
			item.kind = kind;
			artifact.itemList.Add(item);
		}
		artifact.subUI = Child<ArtifactSubUI>(artifact.gameObject, "subUI");
		// This replaces any existing list with exactly three grade icons, named "grade1" to
		// "grade3".
		artifact.subUI.grade_icons = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
			artifact.subUI.grade_icons.Add(Child<UISprite>(artifact.subUI.gameObject, "grade" + i).gameObject);

		MenuShop shop = manager.menuShop = Child<MenuShop>(menus, "MenuShop");
		shop.sv_item = Child<UIScrollView>(shop.gameObject, "sv_item");
		shop.sv_gem = Child<UIScrollView>(shop.gameObject, "sv_gem");
		// The shop's item ids run from 1 to 4 under the item list and its gem ids from 1 to 6
		// under the gem list. Each id is set on a child named after it, for example "gem6".
		for (int id = 1; id <= 4; id++)
			Child<ShopItemItem>(shop.sv_item.gameObject, "item" + id).Id = id;
		for (int id = 1; id <= 6; id++)
			Child<ShopGemItem>(shop.sv_gem.gameObject, "gem" + id).Id = id;
		Child<ItemUI>(shop.gameObject, "ItemUI");

		MenuLevelUp levelUp = manager.menuLevelUp = Child<MenuLevelUp>(menus, "MenuLevelUp");
		levelUp.fairyUI = Child<FairyUI>(levelUp.gameObject, "fairy");
		levelUp.petUI = Child<PetUI>(levelUp.gameObject, "pet");
		MenuLevelUpReact react = manager.menuLevelUpReact = Child<MenuLevelUpReact>(menus, "MenuLevelUpReact");
		react.fairyUI = Child<FairyUI>(react.gameObject, "fairy");
		react.petUI = Child<PetUI>(react.gameObject, "pet");
		MenuLevelUpResult result = manager.menuLevelUpResult = Child<MenuLevelUpResult>(menus, "MenuLevelUpResult");
		result.fairyUI = Child<FairyUI>(result.gameObject, "fairy");
		result.petUI = Child<PetUI>(result.gameObject, "pet");

		MenuRanking ranking = manager.menuRanking = Child<MenuRanking>(menus, "MenuRanking");
		WorldRankUI worldRank = ranking.worldRankUI = Child<WorldRankUI>(ranking.gameObject, "worldRankUI");
		// Both rank lists use RankItem prefabs. The fields of those prefabs are filled by Wire
		// like any other behaviour under the scene.
		worldRank.m_ListView = List<RankItem>(worldRank.gameObject);
		FriendsRankUI friendsRank = ranking.friendsRankUI = Child<FriendsRankUI>(ranking.gameObject, "friendsRankUI");
		friendsRank.m_ListView = List<RankItem>(friendsRank.gameObject);

		MenuFriends friends = manager.menuFriends = Child<MenuFriends>(menus, "MenuFriends");
		friends.myfriend = Child<MyFriendsListUI>(friends.gameObject, "myfriend");
		friends.myfriend.m_ListView = List<FriendItem>(friends.myfriend.gameObject);
		friends.request_friend = Child<RequestFriendsListUI>(friends.gameObject, "request_friend");
		friends.request_friend.m_ListView = List<RequestFriendItem>(friends.request_friend.gameObject);

		// Popups.
		GameObject popups = Child(managerGo, "Popups");
		manager.popupBlank = Child<PopupBlank>(popups, "PopupBlank");
		PopupIntro intro = manager.popupIntro = Child<PopupIntro>(popups, "PopupIntro");
		// The intro clip runs three seconds and sends FadeStart at 0.5, FadeIn at 1.5 and FadeOut
		// at 3.
		intro.anim = Clip(intro.gameObject, "anim", 3f, new[] { "FadeStart", "FadeIn", "FadeOut" }, new[] { 0.5f, 1.5f, 3f });
		intro.animEvent = intro.anim.GetComponent<AnimationEventListener>();
		manager.popupOption = Child<PopupOption>(popups, "PopupOption");
		manager.popupLanguage = Child<PopupLanguage>(popups, "PopupLanguage");
		manager.popupLobbyAuto = Child<PopupLobbyAuto>(popups, "PopupLobbyAuto");
		Child<AutoTimerUI>(manager.popupLobbyAuto.gameObject, "AutoTimerUI");
		PopupLuckyPick lucky = manager.popupLuckyPick = Child<PopupLuckyPick>(popups, "PopupLuckyPick");
		lucky.lbList = new List<UILabel>();
		lucky.selectList = new List<LuckySelectUI>();
		// The five selections and their count labels are added together, so lbList[i] is the
		// "lb_count" label inside selectList[i].
		for (int i = 1; i <= 5; i++)
		{
			LuckySelectUI select = Child<LuckySelectUI>(lucky.gameObject, "select" + i);
			lucky.selectList.Add(select);
			lucky.lbList.Add(Child<UILabel>(select.gameObject, "lb_count"));
		}
		manager.popupMyInfo = Child<PopupMyInfo>(popups, "PopupMyInfo");
		manager.popupFriendsInfo = Child<PopupFriendsInfo>(popups, "PopupFriendsInfo");
		manager.popupNameChange = Child<PopupNameChange>(popups, "PopupNameChange");
		manager.popupAddFriend = Child<PopupAddFriend>(popups, "PopupAddFriend");
		manager.popupTagFriend = Child<PopupTagFriend>(popups, "PopupTagFriend");
		manager.popupCoupon = Child<PopupCoupon>(popups, "PopupCoupon");
		manager.popupRewardItem = Child<PopupRewardItem>(popups, "PopupRewardItem");
		manager.popupFastNotice = Child<PopupFastNotice>(popups, "PopupFastNotice");
		manager.popupGuideRanking = Child<PopupGuideRanking>(popups, "PopupGuideRanking");
		// One guide item is made per RankingGuideItem.KIND value, each named "guide_" plus its
		// kind.
		foreach (RankingGuideItem.KIND kind in System.Enum.GetValues(typeof(RankingGuideItem.KIND)))
			Child<RankingGuideItem>(manager.popupGuideRanking.gameObject, "guide_" + kind).kind = kind;
		PopupLobbyStart start = manager.popupLobbyStart = Child<PopupLobbyStart>(popups, "PopupLobbyStart");
		// The start popup reuses objects built above rather than new ones: the manager object, the
		// lobby menu's panel, the world texture and the level effect. Its fairy also gets a
		// UIWidget it can move.
		start.manager = managerGo;
		start.menuLobby = lobby.GetComponent<UIPanel>();
		start.fairyUI = Child<FairyUI>(start.gameObject, "fairy");
		start.fairyWidget = start.fairyUI.gameObject.AddComponent<UIWidget>();
		start.background = manager.tex_world.gameObject;
		start.backgroundeffect = effect.gameObject;
		// The start popup's clip sends "GoSky" at one second.
		start.anim = Clip(start.gameObject, "anim", 1f, new[] { "GoSky" }, new[] { 1f });
		start.animEvent = start.anim.GetComponent<AnimationEventListener>();
		PopupFastarLevelUp levelUpWorld = manager.popupFastarLevelUp = Child<PopupFastarLevelUp>(popups, "PopupFastarLevelUp");
		// The level-up clip plays on its own and sends "Finish" at two seconds.
		Animation worldAnim = Clip(levelUpWorld.gameObject, "go_anim", 2f, new[] { "Finish" }, new[] { 2f });
		worldAnim.playAutomatically = true;
		Child<WorldLevelUI>(levelUpWorld.gameObject, "WorldLevelUI");
		levelUpWorld.go_anim = worldAnim.gameObject;
		levelUpWorld.animEvent = worldAnim.GetComponent<AnimationEventListener>();
		manager.popupPrivacy = Child<PopupPrivacy>(popups, "PopupPrivacy");

		// Fills every still-null reference. Every step below relies on objects Wire created, such
		// as the lobby buttons, the pet and artifact sub UIs and each popup's root, so all of them
		// must come after this call.
		Host.Wire(top);

		// What a scene file holds beyond the references: the badge of each lobby button, widgets nested in the
		// containers that show them, tab groups, and a sprite on each button, empty marker and popup background.
		Alarm(lobby.btn_pet, AlarmUI.KIND.MENU_PET);
		Alarm(lobby.btn_artifact, AlarmUI.KIND.MENU_ARTIFACT);
		Alarm(lobby.btn_shop, AlarmUI.KIND.MENU_SHOP);
		Alarm(lobby.btn_friends, AlarmUI.KIND.MENU_FRIENDS);
		Alarm(lobby.btn_leaderboard, AlarmUI.KIND.MENU_RANK);
		Alarm(lobby.btn_levelup, AlarmUI.KIND.FAIRY_LVUP);
		// Covers every PetUI in the scene: the lobby's four, the pet menu's four and the three
		// level-up screens. Each one's lock and active parts are nested so hiding the container
		// hides them.
		foreach (PetUI p in top.GetComponentsInChildren<PetUI>(true))
		{
			Into(p.go_lock, p.lb_lock, p.icon_pet_lock);
			Into(p.go_active, p.tex_fairy, p.lb_level, p.iconGrow1, p.iconGrow2, p.iconGrow3);
			// These two markers get a sprite here. Because of that, the later pass skips them,
			// since they no longer hold only a Transform.
			p.go_unlock.AddComponent<UISprite>().spriteName = "pet_unlock";
			p.go_wait.AddComponent<UISprite>().spriteName = "pet_wait";
		}
		Into(pet.subUI.go_lock, pet.subUI.btn_unlock, pet.subUI.lb_unlock_price);
		Into(pet.subUI.go_buy, pet.subUI.btn_buy, pet.subUI.lb_buy_price);
		Into(pet.subUI.go_levelup, pet.subUI.btn_levelup);
		Into(pet.subUI.go_texture, pet.subUI.tex_fairy);
		Into(artifact.subUI.goSale, artifact.subUI.btn_buy, artifact.subUI.lb_price, artifact.subUI.icon_price_kind);
		Into(artifact.subUI.goNonEquip, artifact.subUI.btn_equip);
		Into(artifact.subUI.goEquip, artifact.subUI.btn_nonequip);
		// The shop's tabs: one group, each showing its own list, as NGUI's toggled objects do.
		shop.tg_item.group = shop.tg_gem.group = 1;
		EventDelegate.Add(shop.tg_item.onChange, () => shop.sv_item.gameObject.SetActive(shop.tg_item.value));
		EventDelegate.Add(shop.tg_gem.onChange, () => shop.sv_gem.gameObject.SetActive(shop.tg_gem.value));
		// Both lists start hidden until a tab is switched on.
		shop.sv_item.gameObject.SetActive(false);
		shop.sv_gem.gameObject.SetActive(false);
		foreach (ShopGemItem gem in shop.sv_gem.GetComponentsInChildren<ShopGemItem>(true))
			gem.btn_complete.SetActive(false);
		// The friends tabs and the ranking tabs use groups 2 and 3, so each pair excludes only its
		// own partner and not the shop's tabs.
		friends.tg_myfriend.group = friends.tg_request_friend.group = 2;
		ranking.tg_world.group = ranking.tg_friend.group = 3;
		bar.GetComponentInChildren<BannerPos>(true).bg.AddComponent<UISprite>().spriteName = "banner_bg";
		RewardBoxUI box = lobby.GetComponentInChildren<RewardBoxUI>(true);
		// The reward button is nested in the active state. The active state, the inactive state
		// and the remaining-time label all start hidden.
		Into(box.go_active, box.btn_reward);
		box.go_active.SetActive(false);
		box.go_deactive.SetActive(false);
		box.lb_remain_time.gameObject.SetActive(false);
		// This includes each rank list's item prefab, so copies made from it carry the same
		// nesting.
		foreach (RankItem r in top.GetComponentsInChildren<RankItem>(true))
		{
			Into(r.reward, r.lb_reward);
			Into(r.btn_my_reward, r.lb_my_reward);
			Into(r.reward_cooltime, r.lb_cooltime);
		}
		// The pass runs after the nesting above. A "go" container that now has children, or
		// already has a sprite, is skipped. For example, a childless "goEquip" holding only a
		// Transform gets a sprite named "goEquip", and any sprite left without a name takes its
		// object's name.
		foreach (Transform t in top.GetComponentsInChildren<Transform>(true))
		{
			GameObject go = t.gameObject;
			if (go.name.StartsWith("btn_") && go.GetComponent<UIWidget>() == null)
				go.AddComponent<UISprite>().spriteName = go.name;
			if (go.name.StartsWith("go") && go.transform.childCount == 0 && go.GetComponents<Component>().Length == 1)
				go.AddComponent<UISprite>().spriteName = go.name;
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && string.IsNullOrEmpty(sprite.spriteName))
				sprite.spriteName = go.name;
		}
		// Each popup's root, created by Wire, gets a sprite named after the popup to serve as its
		// background. Unlike in the game scene, the popup's other children are not moved under
		// that root.
		foreach (APopup popup in popups.GetComponentsInChildren<APopup>(true))
			popup.root.AddComponent<UISprite>().spriteName = popup.name;
		// The logo object was created by Wire. It gets a sprite and starts hidden.
		start.fastar_logo.AddComponent<UISprite>().spriteName = "fastar_logo";
		start.fastar_logo.SetActive(false);

		// Menus and popups start closed, the list prefabs as templates, the root until the scene is loaded.
		foreach (MenuBase menu in menus.GetComponentsInChildren<MenuBase>(true))
			menu.gameObject.SetActive(false);
		foreach (APopup popup in popups.GetComponentsInChildren<APopup>(true))
			popup.gameObject.SetActive(false);
		foreach (CUIListView list in top.GetComponentsInChildren<CUIListView>(true))
			list.m_ItemPrefab.SetActive(false);
		root.SetActive(false);
	}

	// Moves widgets under the container that shows and hides them, as a scene file nests them.
	static void Into(GameObject container, params object[] parts)
	{
		// A part may be a GameObject or a Component. Any other type fails the cast, and a null
		// part throws. Reparenting keeps each part's local position.
		foreach (object part in parts)
		{
			GameObject go = part as GameObject ?? ((Component)part).gameObject;
			go.transform.SetParent(container.transform, false);
		}
	}

	// A list with its item prefab (named "item") carrying the item component.
	static CUIListView List<T>(GameObject parent) where T : Component
	{
		// The list view is always a child named "m_ListView", and its prefab is the "item" child
		// under it.
		CUIListView list = Child<CUIListView>(parent, "m_ListView");
		list.m_ItemPrefab = Child<T>(list.gameObject, "item").gameObject;
		return list;
	}

	// An Animation and the AnimationEventListener it drives on one object; the clip sends SetString(event) at each time.
	static Animation Clip(GameObject parent, string name, float length, string[] events, float[] times)
	{
		// The clip lives on a new child that holds both the Animation and the listener, so each
		// event reaches that listener. Events and times pair by index, so times needs at least as
		// many entries as events.
		GameObject go = Child(parent, name);
		Animation anim = go.AddComponent<Animation>();
		go.AddComponent<AnimationEventListener>();
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		for (int i = 0; i < events.Length; i++)
		{
			AnimationEvent e = new AnimationEvent();
			e.functionName = "SetString";
			e.stringParameter = events[i];
			e.time = times[i];
			clip.AddEvent(e);
		}
		anim.clip = clip;
		// Automatic play is off by default. Callers that want the clip to start on its own turn it
		// on.
		anim.playAutomatically = false;
		return anim;
	}

	static void Alarm(GameObject button, AlarmUI.KIND kind)
	{
		// The badge is a child named "alarm" with the given kind. Its visible part is a "dot"
		// sprite named "alarm", which the badge shows and hides.
		AlarmUI alarm = Child<AlarmUI>(button, "alarm");
		alarm.kind = kind;
		alarm.go_alarm = Child<UISprite>(alarm.gameObject, "dot").gameObject;
		alarm.go_alarm.GetComponent<UISprite>().spriteName = "alarm";
	}
}
