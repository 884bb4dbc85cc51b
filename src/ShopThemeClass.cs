/*
 * Serializable record pairing a shop theme type with its cost.
 */
using UnityEngine;

[System.Serializable]
public class ShopThemeClass
{
	public ShopThemeType themeType;
	public int cost;

    public ShopThemeClass()
    {
    }
}
