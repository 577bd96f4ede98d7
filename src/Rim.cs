/*
 * Tilts the hoop on ball impact and springs it back. The stand tilts, and on hard hits the
 * backboard follows it.
 */
using UnityEngine;
using DG.Tweening;

public class Rim : MonoBehaviour {
    public int LorR;//0左为正
    public Transform point;//回弹球架
    public Transform backboard;//露出的篮板

    //--------------碰撞回调方法--------------//
    private void OnCollisionEnter(Collision other) {
        //篮球撞击篮筐时 球架后仰
        float bounce = Mathf.Clamp(other.relativeVelocity.y / 4.0f, -7.5f, 7.5f);
        point.DORotate(new Vector3(0, 0, -LorR * bounce), 0.1f).OnUpdate(delegate () {
            if (Mathf.Abs(bounce) > 3.5f) {
                // DeltaAngle maps eulerAngles into -180..180, so 355 reads as -5. The backboard
                // then trails the stand by 3.5 degrees.
                if (Mathf.Abs(Mathf.DeltaAngle(0, point.transform.eulerAngles.z)) > 3.5f) {
                    backboard.SetEulerAnglesZ(point.transform.eulerAngles.z - LorR * 3.5f);
                }
            }
        }).OnComplete(delegate () {
            // After the 0.1 s tilt, both parts return to zero over 0.5 s with an elastic wobble.
            point.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutElastic);
            backboard.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutElastic);
        });
    }
}
