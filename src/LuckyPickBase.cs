/// <summary>
/// Holds one lucky-pick reward row: its index, Chance value, reward kind text and count. GetKind
/// parses RewardKind and throws on unknown names.
/// </summary>
public class LuckyPickBase
{
	public enum KIND
	{
		GEM,
		STAR,
		ITEM_X5,
		ITEM_AUTO,
		ITEM_10X,
	}

	public int Index;
	public int Chance;
	public string RewardKind;
	public int RewardCount;
	
	public LuckyPickBase Clone()
	{
		return (LuckyPickBase)this.MemberwiseClone();
		
	}

	public KIND GetKind()
	{
		return (KIND)System.Enum.Parse(typeof(KIND), RewardKind);
	}
}
