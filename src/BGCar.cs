/*
 * Moves a background car in a loop. Each cycle puts it at local x = -7, waits a random 10 to 15
 * seconds, starts a 2.5-second linear tween to x = 7 and then begins the next cycle.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BGCar : MonoBehaviour
{
	private void OnEnable()
	{
		// Kills tweens left over from an earlier enable before the loop restarts.
		this.transform.DOKill();
		base.StartCoroutine(this.Move());
	}

	private IEnumerator Move()
	{
		base.transform.SetLocalPositionX(-7f);
		yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 15f));
		base.transform.DOLocalMoveX(7f, 2.5f).SetEase(Ease.Linear);
		base.StartCoroutine(this.Move());
	}
}
