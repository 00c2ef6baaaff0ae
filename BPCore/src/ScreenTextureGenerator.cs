/*
 * Copies the whole screen into a new mipmapped RGB24 texture with ReadPixels, then Apply uploads
 * the pixels so the texture can be drawn.
 */
using UnityEngine;

public class ScreenTextureGenerator : MonoBehaviour {
	public static Texture2D GetScreenTexture()
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		Texture2D screenShotTexture = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, true);
		screenShotTexture.ReadPixels(new Rect(0, 0, screenWidth, screenHeight), 0, 0, true);
		screenShotTexture.Apply();
		return screenShotTexture;
	}
}
