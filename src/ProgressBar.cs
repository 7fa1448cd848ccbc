/*
 * Shows progress by scaling a sprite horizontally. SetProgress multiplies the width scale recorded
 * in Start, clamps negatives to zero and sets z to 1.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	
	private SpriteRenderer _spriteRenderer;
	
	private float def_width; //Реальный пиксельный размер
	private float def_x_scale; //Размер объекта
	
	void Start () 
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
		def_width = _spriteRenderer.sprite.textureRect.width;
		def_x_scale = transform.localScale.x;
	}
	
	public void SetProgress(float percent)
	{
		if(percent < 0) percent = 0;
		transform.localScale = new Vector3(def_x_scale * percent , transform.localScale.y , 1);
	}
	
}
