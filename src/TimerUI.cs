/*
 * Runs the play timer. After OnPlay, each Update during play drains time by Defines.timeScale
 * times time_balance, except in FEVER. The value is clamped to the range 0 to time_max, and
 * TIME_END is broadcast when time drops below zero. Three sliders share one fraction and status
 * picks which are visible. POISON lasts time_poison_max and then reverts to NORMAL. Every 30th
 * time gain speeds up the drain.
 */
using UnityEngine;

public class TimerUI : MonoBehaviour
{
	public enum EVENT
	{
		TIME_END,
	}

    public enum STATUS
    {
        NORMAL,
        POISON,
        FEVER,
    }

    public UISlider slider_timer;
    public UISlider slider_timer_danger;
    public UISlider slider_timer_poison;

    private float time_max = 5;
    private float time_poison_max = 1;

    private bool isStart = false;
    private int count = 0;
    private float time = 0;
    private float time_poison = 0;
    /// <summary>
    /// Multiplier on the per-frame drain; it only grows, through SetBalance.
    /// </summary>
    private float time_balance = 1f;

    private STATUS status;

	// Use this for initialization
	void Start ()
    {
        slider_timer_poison.gameObject.SetActive(false);
        SetTimeMax(time_max);
	}

    // 타임 설정
    public void SetTimeMax(float t)
    {
        time_max = t;
        // The timer starts half full; for example, a max of 5 gives 2.5.
        SetTime(time_max/2);
    }

    // 독 (무적) 설정
    public void SetPoisonMax(float t)
    {
        time_poison_max = t;
    }

    public void OnPlay()
    {
        isStart = true;
    }
	
	// Update is called once per frame
	void Update()
    {
        if (!GameManager.isPlaying)
            return;

        // 타이머 시작 안함
        if (!isStart)
            return;

        // 시간 감소
        float timeAdd = 0;
        // In FEVER timeAdd stays 0, but AddTime still clamps and refreshes the sliders.
        if (status != STATUS.FEVER)
            timeAdd = -(Defines.timeScale * time_balance);

        AddTime(timeAdd);

        // UI Refresh
        UpdateUI();

        PoisonTimer();
	}

    // 독 타이머 작동
    void PoisonTimer()
    {
        if (status == STATUS.POISON)
        {
            time_poison -= Defines.timeScale;
            if (time_poison <= 0)
            {
                ChangeStatus(STATUS.NORMAL);
            }
        }
    }

    // UI 처리
    void UpdateUI()
    {
        slider_timer.gameObject.SetActive(status == STATUS.NORMAL || status == STATUS.FEVER);
        // The danger bar appears at or below 30%, for example at 1.5 of 5, and only in NORMAL.
        slider_timer_danger.gameObject.SetActive(status == STATUS.NORMAL && time / time_max <= 0.3f);
        slider_timer_poison.gameObject.SetActive(status == STATUS.POISON);
    }

    // 상태 변경
    public void ChangeStatus(STATUS stat)
    {
        if (stat == STATUS.POISON)
            time_poison = time_poison_max;
        
        status = stat;
    }

    // 시간 증가
    public void AddTime(float t)
    {
        // 스타 획득시
        if (!(t > 0 && status == STATUS.POISON))
            time += t;

        if (time > time_max)
        {
            time = time_max;
        }
		else if (time < 0)
        {
            time = 0;

            // While time stays at 0, each later frame pushes it below zero again, so TIME_END
            // repeats until play stops.
            EventManager.Broadcast(EVENT.TIME_END);
        }

        SetTime(time);

        // Uses t rather than status, so gains blocked by POISON still count toward the balance.
        if (t > 0)
        {
            count++;
            SetBalance();
        }
    }

    // 시간 SET
    void SetTime(float t)
    {
        // All three sliders get the same fraction; only the visibility set in UpdateUI tells them
        // apart.
        time = t;
		slider_timer.value   = time / time_max;
		slider_timer_danger.value = time / time_max;
		slider_timer_poison.value = time / time_max;
    }

    // 밸런스 처리
    void SetBalance()
    {
        // 별 개수에 따른 밸런스
        if (count % 30 == 0)
        {
            // The 30th gain raises the drain multiplier from 1 to 1.5, and the 60th raises it to
            // 2.
            time_balance += 0.5f;
        }
    }
}
