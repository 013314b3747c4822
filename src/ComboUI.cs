/*
 * Tracks the current combo, the best combo and a fever gauge, all driven by the COMBO, FEVER_START
 * and FEVER_STOP listeners registered in Start. OnCombo fills comboFever up to feverCount.
 * Reaching that cap while no fever is running broadcasts FEVER_START, which sets feverTime to
 * feverTimeFull. Update then drains feverTime and broadcasts FEVER_STOP at zero, which empties the
 * gauge. Outside fever the slider shows the gauge fill; during fever it shows the remaining fever
 * time.
 */
using UnityEngine;
using DG.Tweening;

public class ComboUI : MonoBehaviour
{
	public enum EVENT
	{
		FEVER_START,
		FEVER_STOP,
		COMBO,
	}

    public GameObject root;
    public UITexture tex_bg;
    public GameObject eff_pos;
    public UILabel lb_combo;
    public UISlider slder_fever;

    /// <summary>
    /// Number of successful hits needed to fill the gauge; also the cap on comboFever.
    /// </summary>
    private int feverCount = 100;
    /// <summary>
    /// Copied into feverTime when a fever starts and used as the divisor for the slider, so
    /// SetFeverTimeMax only affects fevers that start later.
    /// </summary>
    private float feverTimeFull = 1;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt combo { get; set; }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt comboTop { get; set; }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt comboFever { get; set; }
    public float feverTime { get; set; }

    // 피버 시간 MAX 설정
    public void SetFeverTimeMax(float t)
    {
        feverTimeFull = t;
    }

	// Use this for initialization
	void Start ()
	{
        root.SetActive(false);
        combo = 0;

        EventManager.AddListener(EVENT.FEVER_START, StartFever);
        EventManager.AddListener(EVENT.FEVER_STOP, StopFever);
        EventManager.AddListener<bool>(EVENT.COMBO, OnCombo);
        
        // Orange marks the filling gauge; StartFever switches it to sky blue and StopFever
        // switches it back.
        slder_fever.foregroundWidget.color = GTColor.orange;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.isPlaying)
            return;

        CheckFeverTime();
    }

    // 피버 시간 계산
    void CheckFeverTime()
    {
        if (feverTime > 0)
        {
            // The slider is set before the decrement, so it shows the fraction left at the start
            // of this frame.
            slder_fever.value = feverTime / feverTimeFull;
            feverTime -= Defines.timeScale;

            if (feverTime <= 0)
                EventManager.Broadcast(EVENT.FEVER_STOP);
        }
    }

    // Success 체크
    public void OnCombo(bool success)
    {
        // game play 상태 체크
        if (!GameManager.isPlaying)
            return;

        // Jumps any running DOTween on the root transform to its end state before this hit changes
        // the display.
        root.transform.DOComplete();

        if (success)
        {
            combo++;
            // The cap keeps comboFever equal to feverCount for as long as the fever runs, until
            // StopFever resets it to 0.
            if (comboFever < feverCount)
                comboFever++;
            
            if (comboTop < combo)
                comboTop = combo;            

            // 피버시간인지 체크
            if (comboFever == feverCount && feverTime <= 0)
                EventManager.Broadcast(EVENT.FEVER_START);

            // 1 이상부터 콤보 표시
            if (combo >= 1)
            {
                lb_combo.text = combo.ToString();
                root.SetActive(true);
            }

        }
        else
        {
            // A miss hides the counter and clears the combo and the gauge, but keeps comboTop and
            // does not end a running fever.
            root.SetActive(false);
            combo = 0;
            comboFever = 0;
        }

        // During fever CheckFeverTime drives the slider, so the gauge fill is written only outside
        // fever.
        if (feverTime <= 0)
        {
            // The float cast avoids integer division, which would give 0 until the gauge is full;
            // for example, 25 hits give 0.25.
            slder_fever.value = (float)comboFever / feverCount;
        }       
    }
    
    // 피버 시작
    void StartFever()
    {
        // game play 상태 체크
        if (!GameManager.isPlaying)
            return;

        slder_fever.foregroundWidget.color = GTColor.skyblue;
        feverTime = feverTimeFull;

        // The background is dimmed for the fever and restored to full alpha in StopFever.
        tex_bg.alpha = 0.3f;
    }

    // 피버 종료
    void StopFever()
    {
        // game play 상태 체크
        if (!GameManager.isPlaying)
            return;

        slder_fever.foregroundWidget.color = GTColor.orange;
        comboFever = 0;

        tex_bg.alpha = 1;
    }
}
