// Stand-in for UnityEngine.Network (legacy networking): only the local player's address that Common.GetIPAddress1 reads.
namespace UnityEngine
{
	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}
