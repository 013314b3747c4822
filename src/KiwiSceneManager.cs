/*
 * Loads scenes and handles the back key for the whole app. The first instance survives scene
 * changes, fixes the frame rate and screen sleep, then loads startScene on Start. Each Go shows
 * the loading UI, loads the scene named after the SceneName value asynchronously, frees unused
 * assets and preloads animation and particle resources, and only then records currentScene, sets
 * isLoaded and hides the loading UI. On every frame, Escape opens a yes/no quit popup unless
 * loading, a popup, a menu flag, an effect or the game scene blocks it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;

public class KiwiSceneManager : MonoBehaviour
{
    static KiwiSceneManager instance = null;
    public static KiwiSceneManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Reads true and ignores writes when no uiCamera is assigned; a write switches touch and mouse
    /// input together.
    /// </summary>
    public bool isTouch
    {
        get
        {
            if (uiCamera == null)
                return true;

            return uiCamera.useTouch;
        }

        set
        {
            if (uiCamera == null)
                return;

            uiCamera.useTouch = value;
            uiCamera.useMouse = value;
        }
    }

    AsyncOperation asyncScene = null;
    
    public SceneName startScene;
    public SceneName currentScene
    {
        get;
        set;
    }

    public bool isLoaded
    {
        get;
        set;
    }

    public UICamera uiCamera;

    public enum SceneName
    {
        None = 0,
        SceneTitle = 1,
        SceneLobby = 2,
        SceneGame = 3,
    }
	
	void Awake()
	{
        // Later copies stop here: they neither become Instance nor persist across loads.
        if (instance != null)
        {
            return;
        }

        instance = this;
        // Keeping this object across scene loads lets the LoadScene coroutine outlive the scene it
        // replaces.
        DontDestroyOnLoad(this);

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Starts true so that callers see a settled state until Go begins a load.
        isLoaded = true;

    }

    void Update()
    {
        CheckQuit();
    }
    
    void CheckQuit()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true && IsQuit() == true)
        {
            OnPopupQuit();
        }
    }

    /// <summary>
    /// Quitting is offered only when nothing else claims the back key: no loading screen, no active
    /// notice popup, no backspace menu, popup or effect flag, and not in SceneGame.
    /// </summary>
    bool IsQuit()
    {
        if (LoadingUI.isActive == true)
        {
            return false;
        }

        if (NoticePopup.Instance != null && NoticePopup.Instance.isActive == true)
        {
            return false;
        }
        
        if (KiwiDefines.backspaceMenu == true || KiwiDefines.backspacePopup == true || KiwiDefines.isEffect == true)
        {
            return false;
        }
        
        // currentScene changes only after a load finishes, so during a load this still reflects
        // the previous scene.
        if (instance.currentScene == SceneName.SceneGame)
        {
            return false;
        }
        
        return true;
    }

    void OnPopupQuit()
    {
        EventManager.Broadcast("AskQuit");

        NoticeInfo info = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Quit));
        
        // When the popup comes back null, no handlers are attached and the app keeps running.
        if (info != null)
        {
            info.YesFunction = Quit;
            info.NoFunction = CancelQuit;
        }
    }

    void Quit(object obj = null)
    {
        Application.Quit();
    }

    void CancelQuit(object obj = null)
    {
        EventManager.Broadcast("CancelQuit");
    }
	
    void Start()
    {
        Go(startScene);
    }
    
    public void Go(SceneName sceneName)
    {
        EventManager.Broadcast(LoadingUI.EVENT.ACTIVE);

        StartCoroutine(LoadScene(sceneName));
    }

    IEnumerator LoadScene(SceneName sceneName)
    {
        isLoaded = false;
        // The scene is loaded by its enum name as a string, so each SceneName value used must
        // match a scene name in the build.
        asyncScene = SceneManager.LoadSceneAsync(sceneName.ToString());

        // Polls once per frame; isLoaded stays false for the whole wait.
        while (asyncScene.isDone == false)
        {
            yield return 0;
        }

        asyncScene = null;
        // Runs after the new scene has replaced the old one, so assets referenced only by the old
        // scene can be unloaded.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        PreLoading();
        
        currentScene = sceneName;

        // The new scene starts with the backspace popup flag cleared, so a flag left over from the
        // old scene cannot block quitting.
        KiwiDefines.backspacePopup = false;

        isLoaded = true;
        // The loading UI stays up for an end-of-frame pass plus one frame after isLoaded, then
        // hides, and SceneLoaded goes out.
        yield return new WaitForEndOfFrame();
        yield return null;

        EventManager.Broadcast(LoadingUI.EVENT.HIDE);

        EventManager.Broadcast("SceneLoaded");
    }

    /// <summary>
    /// effect prload
    /// </summary>
    void PreLoading()
    {
        GameObject go = new GameObject();
        go.name = "preload";
        go.AddComponent<AnimationEventListener>();
        Animation anim = go.AddComponent<Animation>();

        // Every clip under Resources/Animations is added to one Animation and played in turn; each
        // Play stops the previous clip on the same layer, so only the last one keeps playing.
        AnimationClip[] clips = Resources.LoadAll<AnimationClip>("Animations");
        for(int i = 0; i<clips.Length; ++i)
        {
            anim.AddClip(clips[i], clips[i].name);
            anim.Play(clips[i].name);
        }
        // The returned particle assets are discarded, because the call only loads them. The
        // preload object is created in the newly loaded scene and goes away with the next scene
        // load.
        Resources.LoadAll("Particles");
    }
}
