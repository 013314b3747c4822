using UnityEngine;
using System.Collections;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Kiwi_Scene : MonoBehaviour {
	private AsyncOperation asyncScene;
	
	public enum SceneName {
		None,
		SceneTitle,
		SceneLobby,
		SceneGame,
	}
	public SceneName startScene;
	
	private static Kiwi_Scene instance = null;
    public static Kiwi_Scene Instance { get { return instance; } }
	
	public SceneName currentScene { get; set; }
	public bool isLoaded { get; set; }
	
	public bool IsTouch {
		get {
			if(uiCamera == null) {
				return true;
			}
			return uiCamera.useTouch;
		}
		set {
			if(uiCamera == null) {
				return;
			}
			uiCamera.useTouch = value;
			uiCamera.useMouse = value;
		}
	}
	public UICamera uiCamera;
	
	private void Awake() {
        if(instance == null) {
            instance = this;
        }
        else {
            Destroy(gameObject);
            return;
        }
		
		DontDestroyOnLoad(this);
		
		// Google Analytics
		GoogleAnalytics.Client.StartSession();
		
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		isLoaded = true;
	}
	
	private void Update() {
		CheckQuit();
	}
	
	private void CheckQuit() {
		// Keycode.Esc
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(IsQuit()) {
				OnPopupQuit();
			}
		}
	}
	private bool IsQuit() {
		if(LoadingUI.isActive) {
			return false;
		}
		if(NoticePopup.Instance != null && NoticePopup.Instance.isActive) {
			return false;
		}
		if(KiwiDefines.backspaceMenu || KiwiDefines.backspacePopup || KiwiDefines.isEffect) {
			return false;
		}
		if(instance.currentScene == SceneName.SceneGame) {
			return false;
		}
		return true;
	}
	private void OnPopupQuit() {
		EventManager.Broadcast("AskQuit");
		NoticeInfo info = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Quit));
		if(info != null) {
			info.YesFunction = Quit;
			info.NoFunction = CancelQuit;
		}
	}
	private void Quit(object obj = null) {
		Application.Quit();
	}
	private void CancelQuit(object obj = null) {
		EventManager.Broadcast("CancelQuit");
	}
	
	private void Start() {
		Go(startScene);
	}

	public void Go(SceneName sceneName) {
		EventManager.Broadcast(LoadingUI.EVENT.ACTIVE);
		StartCoroutine(LoadScene(sceneName));
	}
	
	private IEnumerator LoadScene(SceneName sceneName) {
		isLoaded = false;
		
		// async Loading
		asyncScene = SceneManager.LoadSceneAsync(sceneName.ToString());
		while(asyncScene.isDone == false) {
			yield return 0;
		}
		asyncScene = null;
		
		// UnityEngine.Resources.UnloadUnusedAssets
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		PreLoading();
		
		currentScene = sceneName;
		KiwiDefines.backspacePopup = false;
		
		isLoaded = true;
		
		yield return new WaitForEndOfFrame();
		yield return null;
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		EventManager.Broadcast("SceneLoaded");
	}
	
	private void PreLoading() {
		GameObject preload = new GameObject();
		preload.name = "preload";
		preload.AddComponent<AnimationEventListener>();
		Animation anim = preload.AddComponent<Animation>();
		AnimationClip[] clips = Resources.LoadAll<AnimationClip>("Animations");
		for(int i = 0; i < clips.Length; i++) {
			anim.AddClip(clips[i], clips[i].name);
			anim.Play(clips[i].name);
		}
		Resources.LoadAll("Particles");
	}
}
