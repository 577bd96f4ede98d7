/*
 * Animates a background character with a two-frame breathing loop. Whenever GameCtrl raises
 * GetScoreEvent, it shows a slower pose ending on the third sprite, then breathing resumes. The
 * coroutines are started and stopped by name so the score handler can interrupt the loop.
 */
using System.Collections;
using UnityEngine;

public class BGCharacter : MonoBehaviour
{
	private void Awake()
	{
		this.SRState = base.GetComponent<SpriteRenderer>();
	}

	private void OnEnable()
	{
		GameCtrl.GetScoreEvent += this.GetScoreEvent;
		base.StartCoroutine("Breath");
	}

	private void OnDisable()
	{
		GameCtrl.GetScoreEvent -= this.GetScoreEvent;
		base.StopCoroutine("Breath");
		base.StopCoroutine("GetScore");
	}

	private void GetScoreEvent()
	{
		base.StartCoroutine("GetScore");
	}

	private IEnumerator Breath()
	{
		this.SRState.sprite = this.SPState[0];
		yield return new WaitForSeconds(BGCharacter.CD);
		this.SRState.sprite = this.SPState[1];
		yield return new WaitForSeconds(BGCharacter.CD);
		base.StartCoroutine("Breath");
	}

	/// <summary>
	/// Stops Breath first so the two loops do not both change the sprite. Each frame holds for 2 ×
	/// CD, which is 0.5 s at the default CD.
	/// </summary>
	private IEnumerator GetScore()
	{
		base.StopCoroutine("Breath");
		this.SRState.sprite = this.SPState[0];
		yield return new WaitForSeconds(BGCharacter.CD * 2f);
		this.SRState.sprite = this.SPState[2];
		yield return new WaitForSeconds(BGCharacter.CD * 2f);
		base.StartCoroutine("Breath");
	}

	public Sprite[] SPState;

	private SpriteRenderer SRState;

	/// <summary>
	/// Seconds per breathing frame. It is static, so changing it affects every instance.
	/// </summary>
	public static float CD = 0.25f;
}
