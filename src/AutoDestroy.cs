using UnityEngine;

public class AutoDestroy : MonoBehaviour 
{
	public float lifeTime = 1.0f;
	// Use this for initialization
	void Start () 
	{
		// Removes the whole object lifeTime seconds after it starts.
		Destroy(gameObject,lifeTime);
	}	
}
