/*
 * Holds one shop button's texture, URL and visibility flag, set through its constructor.
 */
using UnityEngine;

public class ShopButton 
{
	public Texture buttonTex;
	public string buttonURL;
	public bool showButton;
	
	public ShopButton(Texture tex, string url, bool enabled)
	{
		buttonTex = tex;
		buttonURL = url;
		showButton = enabled;
	}
}
