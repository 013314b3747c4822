/// <summary>
/// My rank UI.
/// </summary>
using UnityEngine;

public class MyRankUI : MonoBehaviour
{
	public GameObject body;
	public UILabel lb_rank;
	public UILabel lb_display_name;
	public UILabel lb_score;
	/// <summary>
	/// -1 means no override; once SetRank stores a value, UpdateUI shows that value in place of the
	/// leaderboard position.
	/// </summary>
	int rank = -1;

	void Awake()
	{
	}

	public void SetRank(int num)
	{
		rank = num;
		lb_rank.text = rank.ToString();
	}

    public void UpdateUI(PlayFab.ClientModels.PlayerLeaderboardEntry entry)
	{
		body.SetActive(true);
        lb_display_name.text = UserData.Instance.display_name;
        if (entry.StatValue <= 0)
        {
            lb_rank.text = "-";
            lb_score.text = "0";
        }
        else
        {
            // Position is zero-based, so 0 shows as "1"; a stat of zero or below skips this branch
            // and shows "-" instead.
            lb_rank.text = (entry.Position + 1).ToString();
            if (rank != -1)
            {
                SetRank(rank);
            }
            lb_score.text = entry.StatValue.ToString();
        }
	}
}
