/// <summary>
/// Holds a shop entry's ID, its gem and item counts, and its item KIND.
/// </summary>
public class ShopItemBase 
{
	public enum KIND
	{
		Auto,
		GemX5,
		Speed10x,
		Booster,
	}

	public int ID;
	public int gem;
	public int item;
	public KIND kind;
}
