/*
 * Holds inspector settings on the dialogue prefab. Only textStyle is read.
 */
using UnityEngine;

public class ConversationalistBehaviour : MonoBehaviour {

	public float fontPercentage = 1.0f;
	public GUIStyle textStyle;
}
