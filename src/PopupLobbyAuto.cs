/*
 * While open, starts the game when the auto timer's TIME_END event arrives; closing it turns auto
 * mode off in UserData first.
 */
using UnityEngine;

public class PopupLobbyAuto : APopup {
	public GameObject btn_close;


	private void Start()
	{
		EventManager.AddListener (AutoTimerUI.EVENT.TIME_END, StartGame);

		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	private void StartGame()
	{
		EventManager.Broadcast (MenuLobby.EVENT.START);
	}

	private void ClickClose(GameObject go)
	{
		// 오토버튼을 체크하지 않음 상태로 바꾸고, 이전상태인 메뉴로 돌아가기.
		UserData.Instance.isToggleAuto = false;

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}
}
