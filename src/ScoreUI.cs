/*
 * Holds the running score in a NumberLongUI, adding each int sent with SCORE_ADD; score reads the
 * displayed value back.
 */
using UnityEngine;

public class ScoreUI : MonoBehaviour
{
	public enum EVENT
	{
		SCORE_ADD,
	}
    public NumberLongUI num_score;

    public long score
    {
        get { return num_score.value; }
    }

	void Awake()
	{
        num_score.Initialize();
	}

	// Use this for initialization
	void Start ()
	{
        EventManager.AddListener<int>(EVENT.SCORE_ADD, AddScore);
	}

	public void AddScore(int score)
	{
        num_score.value += score;
	}
}
