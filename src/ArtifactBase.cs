/// <summary>
/// Holds one artifact's table row as plain fields. GetKind and GetPriceKind turn the text in Kind
/// and PriceKind into enum values, and Clone returns a shallow copy.
/// </summary>
public class ArtifactBase 
{
	public enum KIND
	{
		A01,
		A02,
		A03,
		A04,
		A05,
		A06,
		A07,
		A08,
		A09,
		A10,
	}

	public enum PRICE_KIND
	{
		STAR,
		GEM,
	}

	public string Kind;
	public string Texture;
	public string PriceKind;
	public long Price;
	public int Grade;

	public int BonusStar;

	public string Key0;
	public string Key1;
	public string Key2;
	public string DescriptionKey;

	public string Name;
	public string Description;
	
	public ArtifactBase Clone()
	{
		return (ArtifactBase)this.MemberwiseClone();
		
	}

	public KIND GetKind()
	{
		// Enum.Parse here is case-sensitive. It throws if Kind is null or names no KIND member,
		// such as "A11".
		return (ArtifactBase.KIND)System.Enum.Parse(typeof(ArtifactBase.KIND), Kind);
	}

	public PRICE_KIND GetPriceKind()
	{
		return (ArtifactBase.PRICE_KIND)System.Enum.Parse(typeof(ArtifactBase.PRICE_KIND), PriceKind);
	}
}
