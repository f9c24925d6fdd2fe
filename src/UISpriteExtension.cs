/*
 * Switches an NGUI sprite to another entry of its atlas and resizes it to that entry; if the name
 * is missing, it logs a message and leaves the sprite unchanged.
 */
using UnityEngine;

public static class UISpriteExtension
{
	public static void ChangeSprite(this UISprite sprite,string newSpriteName){
		var spritedata = sprite.atlas.GetSprite (newSpriteName);
		if (spritedata == null) {
			Debug.Log (sprite.atlas.name + " に" + newSpriteName + "がありません");
			return;
		}
		sprite.spriteName = newSpriteName;
		sprite.width = spritedata.width;
		sprite.height = spritedata.height;
	}
}
