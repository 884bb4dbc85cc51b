/*
 * Serializable record pairing a shop character type with its cost.
 */
using UnityEngine;

[System.Serializable]
public class ShopCharacterClass
{
    public ShopCharacterType characterType;
    public int cost;

    public ShopCharacterClass()
    {
    }
}
