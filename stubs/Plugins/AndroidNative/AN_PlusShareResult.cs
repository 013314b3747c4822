// Stand-in for the Android native plug-in's AN_PlusShareResult: the outcome of a Google+ share, built from its bool.
public class AN_PlusShareResult
{
	public readonly bool IsSucceeded;

	public AN_PlusShareResult(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}
