/// <summary>
/// Holds a player's artifact state: its kind, its level, and an equip flag that starts true.
/// </summary>
public class ArtifactData
{
	public ArtifactBase.KIND kind;
	public int level;
	public bool isEquip = true;

	public ArtifactData Clone()
	{
		return (ArtifactData)this.MemberwiseClone();
		
    }   
}
