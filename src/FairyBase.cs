/// <summary>
/// Holds one fairy's level, price, growth, ability and chance values, plus its texture names.
/// isLock starts true, and Clone returns a shallow copy.
/// </summary>
public class FairyBase
{
	public CSVData.KEY key;
	public int Level;
	public int LevelPrice;
	public int Grow;
	public int GrowMax;
	
	
	public int Ability;
	
	public float Chance;
	
	public string Texture;
	
	public string Background;
	
	public string AbilityKey;
	
	public bool isLock = true;
	
	public FairyBase Clone()
	{
		return (FairyBase)this.MemberwiseClone();
		
	}
	
}
