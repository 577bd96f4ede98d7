/*
 * Plays a one-shot coin effect as soon as the object is created. Its own sprite fades out in 0.1
 * s. Then SR2 fades out and rises 1.5 units over 0.6 s while its x scale tweens to -1 three times
 * in a row, and the object destroys itself.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GoldEF : MonoBehaviour
{
	private void Awake()
	{
		this.SR = base.GetComponent<SpriteRenderer>();
		base.StartCoroutine(this.IEAnim());
	}

	private IEnumerator IEAnim()
	{
		this.SR.DOFade(0f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		this.SR2.DOFade(0f, 0.6f).SetEase(Ease.Linear);
		this.SR2.transform.DOMoveY(base.transform.position.y + 1.5f, 0.6f);
		this.SR2.transform.DOScaleX(-1f, 0.2f).SetLoops(3, LoopType.Restart);
		yield return new WaitForSeconds(0.6f);
		Destroy(base.gameObject);
	}

	private SpriteRenderer SR;

	public SpriteRenderer SR2;
}
