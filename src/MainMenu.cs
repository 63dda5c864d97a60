/*
 * Sizes the menu textures to the screen and then reacts to clicks. Play and Store show an ad
 * through GameConfigs.mee before loading the UpgradeWeapon or Store scene. The other two buttons
 * ask GameConfigs.mee to open more games or the rating page.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public GUITexture Title,MenuStrip,mGames,Store,Play,Rate;
	float buildTexPageWidth = 1280f;
	float buildTexPageHeight = 800f;
	void Start () {
		Screen.fullScreen = true;
		// The strip uses the full authored width, so it always spans the whole screen width.
		GuiTextureSizer(MenuStrip,buildTexPageWidth,113f);
		GuiTextureSizer(Rate,320f,113f);
		GuiTextureSizer(mGames,320f,113f);
		GuiTextureSizer(Store,320f,113f);
		GuiTextureSizer(Play,320f,113f);
		GuiTextureSizer(Title,703f,251f);
	}

	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			if(Play.GetScreenRect().Contains(Input.mousePosition))
			{
                GameConfigs.mee.ShowAd();
                Application.LoadLevel("UpgradeWeapon");
			}
			if(Store.GetScreenRect().Contains(Input.mousePosition))
			{
                GameConfigs.mee.ShowAd();
                Application.LoadLevel("Store");                
			}
			if(mGames.GetScreenRect().Contains(Input.mousePosition))
			{
                GameConfigs.mee.ShowMoreGames();
				Debug.Log("More Gmaes");
			}
			if(Rate.GetScreenRect().Contains(Input.mousePosition))
			{
                GameConfigs.mee.Rate();
				Debug.Log("rate game");
			}
		}
	}
	 /// <summary>
	 /// Widths scale by screen width over 1280 and heights by screen height over 800. For example,
	 /// on a 2560x1600 screen each 320x113 button becomes 640x226.
	 /// </summary>
	 void GuiTextureSizer(GUITexture guiTexture , float textureWidth,float textureHeight)
	{
		guiTexture.pixelInset = new Rect(0f,0f,Screen.width * (textureWidth/buildTexPageWidth),Screen.height * (textureHeight/buildTexPageHeight));

	}
}
