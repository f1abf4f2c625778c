using UnityEngine;

public class Example : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Requests a smart-size MoreGamers banner when this object starts.
        MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.SMART);
	}
}
