/*
 * Relays string events from animEvent's CallString to Action, passing this GameObject, once Awake
 * has hooked them up.
 */
using UnityEngine;
using System;

public class AnimationEventObject : MonoBehaviour {
	public Action<GameObject, string> Action;
	public AnimationEventListener animEvent;
	
	void Awake() {
		animEvent.CallString = OnFinish;
	}

	void OnFinish(string e) {
		if(Action!=null)
			Action(gameObject, e);
	}
}
