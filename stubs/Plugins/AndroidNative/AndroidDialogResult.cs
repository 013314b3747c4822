// Stand-in for the Android native plug-in's AndroidDialogResult: only the answer of a dismissed popup.
public enum AndroidDialogResult
{
	CLOSED,
}
