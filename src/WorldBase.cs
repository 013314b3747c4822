/// <summary>
/// Holds one world level row: the exp needed for the next level and the total exp. Clone copies it.
/// </summary>
public class WorldBase
{
	public int Level;
	public long NextExp;
	public long TotalExp;
	public WorldBase Clone()
	{
		return (WorldBase)this.MemberwiseClone();
		
	}

}
