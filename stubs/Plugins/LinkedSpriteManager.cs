// Stand-in for the community LinkedSpriteManager sprite batcher: it keeps each sprite's size, colour,
// offset and UV rectangle, computed from the material's texture size. No mesh is built.
using System.Collections.Generic;
using UnityEngine;

public class Sprite {
	public GameObject client;
	public bool hidden;
	public Vector3 offset;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	public Color color = Color.white;
	public float width;
	public float height;

	public void SetColor(Color c) {
		color = c;
	}

	public void SetSizeXY(float width, float height) {
		this.width = width;
		this.height = height;
	}
}

public class LinkedSpriteManager : MonoBehaviour {
	public Material material;
	/// <summary>The sprites in drawing order, the front last.</summary>
	public List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded) {
		Sprite sprite = new Sprite();
		sprite.client = client;
		sprite.SetSizeXY(width, height);
		sprite.lowerLeftUV = PixelCoordToUVCoord(leftPixelX, bottomPixelY);
		sprite.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		sprites.Add(sprite);
		return sprite;
	}

	public void MoveToFront(Sprite sprite) {
		sprites.Remove(sprite);
		sprites.Add(sprite);
	}

	public void HideSprite(Sprite sprite) {
		sprite.hidden = true;
	}

	public void ShowSprite(Sprite sprite) {
		sprite.hidden = false;
	}

	/// <summary>A pixel of the atlas (from its top left) as a UV coordinate (from the bottom left).</summary>
	public Vector2 PixelCoordToUVCoord(int x, int y) {
		return new Vector2(x / (float)material.mainTexture.width, 1.0f - y / (float)material.mainTexture.height);
	}

	public Vector2 PixelSpaceToUVSpace(int x, int y) {
		return new Vector2(x / (float)material.mainTexture.width, y / (float)material.mainTexture.height);
	}
}
