/*
 * Scales the background and loading text to the current screen, then loads the scene whose name is
 * held in the static leveltoLoad.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	public GUITexture BG,LoadText;
	public static string leveltoLoad;
	float buildTexPageWidth = 1280f;
	float buildTexPageHeight = 800f;
	// Use this for initialization
	void Start () {
		GuiTextureSizer(BG,buildTexPageWidth,buildTexPageHeight);
		GuiTextureSizer(LoadText,332f,27f);
		Application.LoadLevel(leveltoLoad);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	 void GuiTextureSizer(GUITexture guiTexture , float textureWidth,float textureHeight)
	{
		// Layout is authored at 1280x800 and scaled per axis. For example, the 332-wide text on a
		// 1920-wide screen becomes 1920*332/1280 = 498 pixels wide.
		guiTexture.pixelInset = new Rect(0f,0f,Screen.width * (textureWidth/buildTexPageWidth),Screen.height * (textureHeight/buildTexPageHeight));
	}
}
