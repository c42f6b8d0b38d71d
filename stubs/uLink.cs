// Stand-in for uLink, the networking library: there is no server, and the one player is local,
// so every network view is the player's own.
namespace uLink
{
	public class NetworkView : UnityEngine.MonoBehaviour
	{
		public bool isMine { get { return true; } }
	}
}
