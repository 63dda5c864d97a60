// Stand-in for Unity Ads (UnityEngine.Advertisements), outside code: no ad network is reached; it logs
// the ad it would show.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show(string placementId)
		{
			Debug.Log("Ad: " + placementId);
		}
	}
}
