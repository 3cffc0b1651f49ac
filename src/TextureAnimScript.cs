/*
 * Steps a material through a grid of sprite tiles over time by moving and scaling its main texture
 * each frame.
 */
using UnityEngine;

[System.Serializable]
public class TextureAnimScript : MonoBehaviour
{
	public int uvAnimationTileX = 24;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10.0f;
	public void Update()
	{
		int index = (int)(Time.time * framesPerSecond);
		index = index % (uvAnimationTileX * uvAnimationTileY);
		var size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		// Rows count down from the top: with 24×1 tiles at 10 fps, at 3.7 s the index 37 wraps to
		// 13, giving offset (13/24, 0).
		var offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", size);
	}
}
