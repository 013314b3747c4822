/*
 * A locked popup that stays open until EVENT.CLOSE is broadcast, which unlocks and closes it.
 */
using UnityEngine;

public class PopupBlank : APopup {
	public enum EVENT { CLOSE, }

	private void Start()
	{
		EventManager.AddListener (EVENT.CLOSE, CloseForce);
	}

	public override void Open()
	{
		base.Open ();

		isLock = true;
	}

	private void CloseForce()
	{
		isLock = false;

		ClosePopup ();
	}
}
