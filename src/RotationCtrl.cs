/*
 * Spins the object about z at Speed degrees per second while the shared static flag is on and
 * GameCtrl.instance.LeftTime is not negative.
 */
using UnityEngine;

public class RotationCtrl : MonoBehaviour {
    public static bool bo_rotation = false;

    public float Speed;
    public float StartAngle;

    /* *********************************************** 初始化 ************************************************ */

    private void OnEnable() {
        // Each time the object is enabled, its angle resets to StartAngle.
        transform.SetEulerAnglesZ(StartAngle);
    }

    /* ************************************************* 旋转 ************************************************ */

    //--------Update--------//
    private void Update() {
        if (bo_rotation && GameCtrl.instance.LeftTime >= 0) {
            transform.Rotate(new Vector3(0, 0, Speed * Time.deltaTime));
        }
    }
}
