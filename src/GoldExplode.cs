/*
 * Bursts the child coins outward from the center each time the object is enabled, and turns the
 * light transform by -90 degrees per second about z. Each coin gets a scale of 0.45 to 0.8, a
 * direction from a whole-degree angle of 0 to 359, a distance of 100 to 299 local units and a
 * start delay of up to 0.3 s.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GoldExplode : MonoBehaviour
{
    public Transform light;

    private List<Transform> Gold = new List<Transform>();

    private void Awake()
    {
        this.Gold = new List<Transform>(base.transform.GetComponentsInChildren<Transform>());
        // GetComponentsInChildren includes the parent itself, so the parent is removed to leave
        // only the coin transforms.
        this.Gold.Remove(base.transform);
    }

    private void Update()
    {
        this.light.Rotate(new Vector3(0f, 0f, -90f * Time.deltaTime));
    }

    private void OnEnable()
    {
        // A fixed seed makes every burst lay out the coins the same way. Afterward the generator
        // is reseeded from MyFunction.ConvertDateTimeInt(DateTime.Now) so that other random draws
        // vary.
        UnityEngine.Random.seed = 41243;
        foreach (Transform coin in this.Gold)
        {
            coin.localScale = Vector3.one * UnityEngine.Random.Range(0.45f, 0.8f);
            float angle = UnityEngine.Random.Range(0, 360);
            Vector3 target = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f) * UnityEngine.Random.Range(100, 300);
            // ChangeStartValue starts every burst from the center, even when the coins ended
            // elsewhere last time.
            coin.DOLocalMove(target, 0.5f).ChangeStartValue(Vector3.zero).SetDelay(UnityEngine.Random.Range(0f, 0.3f));
        }
        UnityEngine.Random.seed = MyFunction.ConvertDateTimeInt(DateTime.Now);
    }
}
