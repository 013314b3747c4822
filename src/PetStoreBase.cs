/// <summary>
/// Holds one pet's unlock requirements: a world level, a gem cost and a star cost. GetKind parses
/// Kind into Pet1 to Pet4 and throws on other text.
/// </summary>
public class PetStoreBase
{
	public enum KIND
	{
		Pet1,
		Pet2,
		Pet3,
		Pet4,
	}

	public string Kind;
	public int UnLockWorldLevel;
	public int UnLockGem;
	public long UnLockStar;

	public PetStoreBase Clone()
	{
		return (PetStoreBase)this.MemberwiseClone();		
	}

	public KIND GetKind()
	{
		return (KIND)System.Enum.Parse(typeof(KIND), Kind);
	}
}
