// The scenes the host builds in place of Unity's scene files: one builder per scene name the game loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Maps each scene name to the builder that Engine calls when that scene is loaded. Host.Start
	/// loads "SceneSplash" first.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("SceneSplash", BuildSplash);
		Engine.RegisterScene("SceneManager", BuildManager);
		Engine.RegisterScene("SceneTitle", BuildTitle);
		Engine.RegisterScene("SceneLobby", BuildLobbyScene);
		Engine.RegisterScene("SceneGame", BuildGameScene);
	}

	/// <summary>
	/// The splash screen is one object. Wire fills its behaviour's references.
	/// </summary>
	static void BuildSplash()
	{
		GameObject root = new GameObject("SceneSplash");
		root.AddComponent<SceneSplash>();
		Host.Wire(root);
	}

	// Every persistent service, one child each under one root that Kiwi_Scene keeps across loads.
	static void BuildManager()
	{
		// GlobalOption sits on the root itself and each other service on its own child, so the
		// whole set can be kept as one object.
		GameObject root = new GameObject("SceneManager");
		root.AddComponent<GlobalOption>();
		Kiwi_Scene scene = Child<Kiwi_Scene>(root, "Kiwi_Scene");
		scene.startScene = Kiwi_Scene.SceneName.SceneTitle;
		Kiwi_Common common = Child<Kiwi_Common>(root, "Kiwi_Common");
		// The bundle identifier matches the one Host.Start gives Application. The client version
		// is fixed at 1.
		common.bundleIdentifier = KiwiDefines.packageName;
		common.client_version = 1;
		PlayFabManager playFab = Child<PlayFabManager>(root, "PlayFabManager");
		// Host.Start has already upper-cased the --server value, so "beta" becomes "BETA". A name
		// that is not in SERVER makes Enum.Parse throw here.
		playFab.server = (PlayFabManager.SERVER)System.Enum.Parse(typeof(PlayFabManager.SERVER), Host.Server);
		playFab.linkList = new List<PlayFabLink>();
		// One link is made per server value, with a title id built from its name, such as
		// "local-BETA".
		foreach (PlayFabManager.SERVER server in System.Enum.GetValues(typeof(PlayFabManager.SERVER)))
			playFab.linkList.Add(new PlayFabLink { server = server, titleId = "local-" + server });
		Child<PlayFabCustom>(root, "PlayFabCustom");
		Child<LoadingUI>(root, "LoadingUI");
		Child<NoticePopup>(root, "NoticePopup");
		Child<AudioController>(root, "AudioController");
		Child<KiwiAOS_GooglePlay>(root, "KiwiAOS_GooglePlay");
		Child<KiwiAOS_Igaworks>(root, "KiwiAOS_Igaworks");
		Child<KiwiAOS_Permissions>(root, "KiwiAOS_Permissions");
		Child<KiwiAOS_Purchase>(root, "KiwiAOS_Purchase");
		Child<KiwiAOS_Utility>(root, "KiwiAOS_Utility");
		Child<KiwiIOS>(root, "KiwiIOS");
		Child<KiwiIOS_GameCenter>(root, "KiwiIOS_GameCenter");
		Child<KiwiIOS_Purchase>(root, "KiwiIOS_Purchase");
		Child<Kiwi_Admob>(root, "Kiwi_Admob");
		Kiwi_UnityAds unityAds = Child<Kiwi_UnityAds>(root, "Kiwi_UnityAds");
		unityAds.platform_list.Add(new Kiwi_Unity_Platform { platform = RuntimePlatform.Android, appID = "unity-ads-app-id" });
		unityAds.platform_list.Add(new Kiwi_Unity_Platform { platform = RuntimePlatform.IPhonePlayer, appID = "unity-ads-app-id" });
		Child<Kiwi_AppLovin>(root, "AppLovin");
		Child<Kiwi_AdColony>(root, "Kiwi_AdColony");
		Child<Kiwi_Camera>(root, "Kiwi_Camera");
		Promotion promo = Child<Promotion>(root, "Promotion");
		promo.panel = Child(promo.gameObject, "panel");
		// The promotion list is built inside the panel. The panel is later shown and hidden as a
		// whole.
		promo.m_ListView = List<PromotionItem>(promo.panel);
		Child<KIWI.Kiwi_Promotion>(root, "Kiwi_Promotion");
		Child<Kiwi_CPI>(root, "Kiwi_CPI");
		Child<AdminUI>(root, "AdminUI");
		Child<KiwiDAU>(root, "KiwiDAU");
		// Wiring runs before the overlays are arranged, because their roots are made by Wire.
		Host.Wire(root);
		// The overlays stay active; only their root child shows and hides.
		GameObject loading = Get<LoadingUI>(root).root;
		loading.AddComponent<UISprite>().spriteName = "loading";
		loading.SetActive(false);
		NoticePopup notice = Get<NoticePopup>(root);
		// The notice's other children are moved under its root, so hiding the root hides the whole
		// notice.
		IntoRoot(notice.gameObject, notice.root);
		notice.root.SetActive(false);
		// The same applies to the promotion: the list template is disabled and the panel starts
		// hidden.
		IntoRoot(promo.gameObject, promo.panel);
		promo.m_ListView.m_ItemPrefab.SetActive(false);
		promo.panel.SetActive(false);
		AdminUI admin = Get<AdminUI>(root);
		IntoRoot(admin.gameObject, admin.root);
		// The four admin toggles share group 1, so only one can be on at a time.
		admin.tg_1X.group = admin.tg_3X.group = admin.tg_5X.group = admin.tg_10X.group = 1;
	}

	/// <summary>
	/// The title screen's background, title sprite and start button are built under a root. The
	/// root and the title start hidden after wiring.
	/// </summary>
	static void BuildTitle()
	{
		GameObject top = new GameObject("SceneTitle");
		SceneTitle title = top.AddComponent<SceneTitle>();
		title.root = Child(top, "root");
		title.background = Child(title.root, "background");
		title.tex_bg = title.background.AddComponent<UITexture>();
		title.title = Child(title.root, "title");
		title.icon_title = title.title.AddComponent<UISprite>();
		title.icon_title.spriteName = "title";
		title.btn_start = Child(title.root, "btn_start");
		title.icon_start = title.btn_start.AddComponent<UISprite>();
		title.icon_start.spriteName = "start";
		Host.Wire(top);
		title.root.SetActive(false);
		title.title.SetActive(false);
	}

	/// <summary>
	/// Setting the parent with worldPositionStays false leaves the new child at its parent's
	/// origin.
	/// </summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	// Moves the children the wiring made beside a screen's root under that root, where a scene file keeps them.
	public static void IntoRoot(GameObject holder, GameObject root)
	{
		// The children are copied out before any move. Reparenting during an index loop would
		// shift the indices and skip some of them. The root is left where it is, and everything
		// else goes under it.
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < holder.transform.childCount; i++)
			children.Add(holder.transform.GetChild(i));
		foreach (Transform child in children)
			if (child.gameObject != root)
				child.SetParent(root.transform, false);
	}

	/// <summary>
	/// Finds the first T on root or any descendant, including inactive ones, or null if there is
	/// none.
	/// </summary>
	public static T Get<T>(GameObject root) where T : Component
	{
		return root.GetComponentInChildren<T>(true);
	}
}
