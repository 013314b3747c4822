/*
 * Records the clip's playback time each frame while it plays, and restarts the clip from that time
 * when the object is re-enabled, so disabling mid-animation does not reset it to the start.
 */
using UnityEngine;

//애니메이션 중간에 꺼졌다가 켜질 때, 마지막시점의 프레임을 유지하는 스크립트
public class AnimationResume : MonoBehaviour {

    Animation anim;
    float time;
    /// <summary>
    /// Set to true once the clip is seen playing and never cleared, so re-enabling after the clip
    /// has ended also replays from the last recorded time.
    /// </summary>
    bool isPlaying;

    void Awake()
    {
        anim = gameObject.GetComponent<Animation>();
    }

	void OnEnable ()
    {
        if (anim == null)
            return;
        if (isPlaying)
        {
            if (anim.clip == null)
                return;
            anim[anim.clip.name].time = time;
            anim.Play();
        }
    }
	
	void Update ()
    {
        if (anim == null)
            return;
        if (anim.clip == null)
            return;
        if (anim.isPlaying)
        {
            isPlaying = true;
            time = anim[anim.clip.name].time;
        }
    }
}
