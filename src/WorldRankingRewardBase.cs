/// <summary>
/// Holds a reward for ranks from rank_range1 to rank_range2, giving reward_count of reward_kind.
/// </summary>
public class WorldRankingRewardBase
{
	public enum KIND
	{
		GEM,
	}

	public int index;
	public int rank_range1;
	public int rank_range2;
	public KIND reward_kind;
	public int reward_count;
}
