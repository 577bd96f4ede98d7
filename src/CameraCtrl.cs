/*
 * Stores the world x of the AnchorR transform in ScreenWidth during Awake, for other code to read.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
	private void Awake()
	{
		CameraCtrl.ScreenWidth = this.AnchorR.position.x;
	}

	public Transform AnchorR;

	public static float ScreenWidth;
}
