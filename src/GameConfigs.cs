/*
 * Keeps the most recently awoken instance in the static mee. It passes ad placement names to Unity
 * Ads and its two configured store addresses to Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameConfigs : MonoBehaviour {
	public static GameConfigs mee;
	public string RateUrl="market://details?id=com.city.sniper.shooting";
	public string MoreGamesUrl="market://search?q=com.city.sniper";

	void Awake () {
		mee=this;
	}
	public void ShowAd()
	{
		Advertisement.Show("interstitial");
	}
	public void ShowUnityAd()
	{
		Advertisement.Show("video");
	}
	public void Rate()
	{
		Application.OpenURL(RateUrl);
	}
	public void ShowMoreGames()
	{
		Application.OpenURL(MoreGamesUrl);
	}
}
