/*
 * Sets the sprite to unlevelColor at start, then switches it between levelColor and unlevelColor
 * on the level and unlevel messages.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class SpriteColorOnLevel : MonoBehaviour {
	
	private UISprite sprite;
	public Color levelColor;
	public Color unlevelColor;
	
	// Use this for initialization
	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
		sprite.color = unlevelColor;
	}
	
	void OnDeviceBecameLevel(){
		sprite.color = levelColor;
	}
	
	void OnDeviceBecameUnlevel(){
		sprite.color = unlevelColor;
	}
}
