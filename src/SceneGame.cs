/*
 * Activates root on the SceneLoaded event, or on enable when Kiwi_Scene.Instance is null.
 */
using UnityEngine;

public class SceneGame : SceneBase {

	void Awake(){
		EventManager.AddListener ("SceneLoaded", SceneLoaded);
	}

	void SceneLoaded(){
		root.SetActive (true);
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		if(Kiwi_Scene.Instance == null)
			root.SetActive (true);
	}

}
