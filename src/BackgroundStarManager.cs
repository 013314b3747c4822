/*
 * Spawns a pooled star with a random scale and position after each random interval between
 * regen_min and regen_max seconds. The star goes back to the pool when its animation event fires.
 */
using UnityEngine;

public class BackgroundStarManager : MonoBehaviour {
	public PoolManager pool;
	public float scale_min = 0.1f;
	public float scale_max = 1f;

	public float regen_min = 0.2f;
	public float regen_max = 5f;

	private float regen_time = 2;

	// Use this for initialization
	void Start () {
		regen_time = Random.Range(regen_min, regen_max);

		if(regen_min<=0) {
			regen_min = 0.1f;
		}

		if(regen_max<=0) {
			regen_max = 0.1f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		regen_time -= Time.deltaTime;

		if(regen_time<=0) {
			regen_time = Random.Range(regen_min, regen_max);

			OnShootingStar();
		}
	}

	private void OnShootingStar() {
		GameObject go = pool.GetObject(true);
		AnimationEventObject getEvent = go.GetComponent<AnimationEventObject>();
		getEvent.Action = OnRemove;

		float scale = Random.Range(scale_min, scale_max);
		getEvent.transform.localScale = VectorUtil.scale2D(scale);
		// Both x bounds are ints, so the int overload of Random.Range is used and the upper bound
		// is exclusive; a width of 1080 gives x from -540 to 539. y is a float from 0 to half the
		// screen height.
		getEvent.transform.localPosition = new Vector2(Random.Range(-(Screen.width/2), Screen.width/2), Random.Range(0f, Screen.height/2));
	}

	private void OnRemove(GameObject go, string e) {
		pool.DeActive(go);
	}
}
