/*
 * Reports the end of its animation to whoever set Finish, passing its own GameObject so
 * ShootingStarManager can return it to the pool.
 */
using UnityEngine;

public class ShootingStar : MonoBehaviour {
	public System.Action<GameObject> Finish;
	public AnimationEventListener animEvent;

	void Start () {
		animEvent.CallString = OnAnimEvent;
	}

	/// <summary>
	/// Any string event from the animation triggers Finish; the value of evt is not used.
	/// </summary>
	void OnAnimEvent(string evt) {
		if (Finish != null) {
			Finish(gameObject);
		}
	}
}
