/*
 * Fills one row of the ranking reward guide from the CSV reward table, using the entry whose index
 * equals the inspector-set kind plus one, so REWARD_1 reads index 1.
 */
using UnityEngine;

public class RankingGuideItem : MonoBehaviour {
	public enum KIND {
		REWARD_1 = 0,
		REWARD_2,
		REWARD_3,
		REWARD_4,
		REWARD_5,
        REWARD_6
	}

	public UILabel lb_rank;
	public UILabel lb_reward;

	public KIND kind;
	
	void Start () {
		int index = (int)kind + 1;
        WorldRankingRewardBase data = CSVData.WorldRankingRewardList.Find(
                            delegate(WorldRankingRewardBase WorldRankingRewardBase) {
                                return WorldRankingRewardBase.index == index;
                            }
                        );

        // A kind with no matching entry leaves the labels as they are.
        if (data == null) {
            return;
        }
		
		// A single-rank entry shows one number and a range shows both ends, e.g. 4 and 10 show "4
		// ~ 10".
		if (data.rank_range1 == data.rank_range2)
		{
			lb_rank.text = string.Format("{0}", data.rank_range1);
		}
		else
		{
			lb_rank.text = string.Format("{0} ~ {1}", data.rank_range1, data.rank_range2);
		}
		
		lb_reward.text = string.Format("{0}", data.reward_count);
	}
}
