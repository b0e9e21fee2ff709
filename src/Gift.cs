/*
 * Optionally tints the gift sprite with one of two colors at random; the palette is built once and
 * shared by all gifts.
 */
using UnityEngine;

public class Gift : MonoBehaviour {
	public bool randomizeColor;
	
	static Color[] colors;
	
	// Use this for initialization
	void Start () {
		if(randomizeColor){
			if(colors == null){
				colors = new Color[]{
					new Color(1f, 1f, 1f),
					new Color(0.4868154f, 1f, 0.3235294f)
				};	
			}
			Color c = colors[Random.Range(0,colors.Length)];
			GetComponent<tk2dSprite>().color = c;
		}
	}
}
