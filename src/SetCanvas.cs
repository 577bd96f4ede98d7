/*
 * Sizes the main canvas from an anchor's world x and y, times 200, on awake.
 */
using UnityEngine;

public class SetCanvas : MonoBehaviour
{
	public Transform URAnchor;
	public Transform MainCanvas;

	void Awake()
	{
		MainCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(URAnchor.position.x,URAnchor.position.y) * 200;
	}
}
