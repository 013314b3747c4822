/*
 * While id is set, time runs at normal speed and the game scene is not showing, an image request
 * is made with id in its path once every updateTime seconds.
 */
using UnityEngine;

public class KiwiDAU : MonoBehaviour
{
	float time = 0;

	public string id = string.Empty;
	public float updateTime = 60;
	
	void Update ()
	{
		if(IsActive() == false){return;}
		// Because time starts at 0, the first request goes out on the frame after the countdown
		// drops below zero.
		if(time < 0)
		{
			time = updateTime;
			SendPacket();
		}
		time -= Time.deltaTime;
	}
	
	void SendPacket ()
	{
		string url = "http://whos.amung.us/cwidget/{0}/ffffff000000.png";
		WWW www = new WWW(string.Format(url, id));
	}
	
	bool IsActive()
	{
		if(string.IsNullOrEmpty(id)){return false;}
		if(Time.timeScale != 1){return false;}
		if(Kiwi_Scene.Instance.currentScene == Kiwi_Scene.SceneName.SceneGame){return false;}
		return true;
	}
}
