using System.Net;
namespace PlayFab
{
	/// <summary>
	/// Writes to an external text window another process
	/// </summary>
	public interface IPlayFabTailLogger
	{
		IPAddress ip { get; set; }
		int port { get; set; }
		string url { get; set; }
		void Open();
		void Close();
		void Log(string message);
	}
}
