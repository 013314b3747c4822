/*
 * Spawns pooled shooting-star objects inside rectangles chosen at random from box_list. It spawns
 * start_count at Start, then one more each time a random countdown between regen_min and regen_max
 * runs out. Each object gets a random uniform scale, and its AnimationEventObject event sends it
 * back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundEffect : MonoBehaviour {
	public PoolManager pool;
	public List<TransformBox> box_list;

	private float regen_time = 2;

    public int start_count = 5;

    public float scale_min = 0.1f;
    public float scale_max = 1f;

    public float regen_min = 0.2f;
    public float regen_max = 5f;

	// Use this for initialization
	void Start () {
		// The first delay is drawn before regen_min and regen_max are clamped, so only later draws
		// use the clamped values.
		regen_time = Random.Range(regen_min, regen_max);

		if(regen_min<=0) {
			regen_min = 0.1f;
		}

		if(regen_max<=0) {
			regen_max = 0.1f;
		}

        if(start_count<0) {
            start_count = 0;
        }
        
        for(int i=0; i<start_count; ++i) {
            OnShootingStar();
        }

		if(box_list==null)
			return;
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
		// Set on every spawn so that a reused pooled object always reports back to this instance.
		getEvent.Action = OnRemove;

		float scale = Random.Range(scale_min, scale_max);
		getEvent.transform.localScale = VectorUtil.scale2D(scale);
		getEvent.transform.localPosition = GetPosition();
	}

	private Vector2 GetPosition() {
		Vector2 pos = Vector2.zero;
		if(box_list == null)
			return pos;

		int typeIndex = Random.Range(0, box_list.Count);
		// Picks a random point within the rectangle spanned by go1 and go2 of one randomly chosen
		// box.
		pos.x = Random.Range(box_list[typeIndex].go1.localPosition.x, box_list[typeIndex].go2.localPosition.x);
		pos.y = Random.Range(box_list[typeIndex].go1.localPosition.y, box_list[typeIndex].go2.localPosition.y);

		return pos;
	}

	private void OnRemove(GameObject go, string e) {
		pool.DeActive(go);
	}
}

[System.Serializable]
public class TransformBox {
	public Transform go1;
	public Transform go2;
}
