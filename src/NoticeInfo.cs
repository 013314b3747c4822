using System;

public class NoticeInfo
{
	public NoticePopup.TYPE type;
	public string message = string.Empty;

	/// <summary> Yes (or OK) was pressed; gets yesObj. </summary>
	public Action<object> YesFunction;
	/// <summary> No was pressed. </summary>
	public Action<object> NoFunction;
	public object yesObj;
}
