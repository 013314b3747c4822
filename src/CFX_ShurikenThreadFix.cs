/*
 * On each enable, turns off emission on every child particle system, then one frame later turns it
 * back on and restarts them.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	
	void OnEnable ()
	{	
		systems = transform.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in systems) {
			ps.enableEmission = false;
		}
		
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		yield return null;
		foreach (ParticleSystem ps in systems) {
			ps.enableEmission = true;
			ps.Play();
		}
	}
}
