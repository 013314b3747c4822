// Stand-in for the Windows Phone native plug-in's WP8DialogResult: the type of a popup's answer; no value is used.
public enum WP8DialogResult
{
}
