/*
 * Plays an appear animation on four balls: balls one and two once, 0.2 s apart, then balls three
 * and four in an endless loop, 0.3 s apart.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AnimSet1 : MonoBehaviour 
{
	public GameObject ball_1;
	public GameObject ball_2;
	public GameObject ball_3;
	public GameObject ball_4;
	
	void Start() 
	{ 
		StartCoroutine(AnimBalls());
	}
	
	IEnumerator AnimBalls()
	{
		ball_1.animation.Play("anim_ball_appear");
		yield return new WaitForSeconds(0.2f);
		ball_2.animation.Play("anim_ball_appear");
		yield return new WaitForSeconds(0.2f);

		while(true)
		{
			ball_3.animation.Play("anim_ball_appear");
			yield return new WaitForSeconds(0.3f);
			ball_4.animation.Play("anim_ball_appear");
			yield return new WaitForSeconds(0.3f);
			// Ball four is set to zero scale after its wait, and after one more frame ball three
			// plays again.
			ball_4.transform.localScale = Vector3.zero;
			yield return null;
		}
	}
}
