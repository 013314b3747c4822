/*
 * Spawns pooled shooting stars at random intervals. Update counts regen_time down, and each time
 * it runs out, it draws a new delay of 1 to 5 seconds and takes a star from the pool with a random
 * scale and position. Each star's Finish callback hands it back to the pool through OnRemove.
 */
using UnityEngine;

public class ShootingStarManager : MonoBehaviour {
	public PoolManager pool;
	
	/// <summary>
	/// The first star appears after 2 seconds.
	/// </summary>
	float regen_time = 2f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		regen_time -= Time.deltaTime;

		if (regen_time <= 0) {
			regen_time = Random.Range(1f, 5f);
			OnShootingStar();
		}
	}
	
	void OnShootingStar() {
        GameObject go = pool.GetObject(true);
        ShootingStar item = go.GetComponent<ShootingStar>();
        // Finish is set again on each reuse, so a recycled star always returns to this pool.
        item.Finish = OnRemove;

		float scale = Random.Range (0.3f, 1f);
		item.transform.localScale = VectorUtil.scale2D (scale);
		// x ranges from 0 to 100 and y from -300 to 300, in the parent's local space.
		item.transform.localPosition = new Vector2(Random.Range(0f, 100f), Random.Range(-300f, 300f));
	}
	
	void OnRemove(GameObject go) {
		pool.DeActive(go);
	}
}
