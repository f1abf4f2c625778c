/*
 * Cycles this object's material texture through animTexs, holding each for spd seconds and
 * wrapping to the first after the last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimSet2 : MonoBehaviour 
{
	public List<Texture2D> animTexs;
	public float spd = 25.0f;
	
	void OnEnable()
	{
		StartCoroutine(Animate());
	}
	
	IEnumerator Animate()
	{
		int i = 0; Renderer rend = renderer;
		while(true)
		{
			rend.material.mainTexture = animTexs[i];
			yield return new WaitForSeconds(spd);
			i = (i + 1) % animTexs.Count;
		}
	}
}
