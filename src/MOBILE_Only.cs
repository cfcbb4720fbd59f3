using UnityEngine;

public class MOBILE_Only : MonoBehaviour 
{

	void Awake () 
    {

#if !UNITY_IPHONE && !UNITY_ANDROID
        GetComponent<FadeRemoveMinus>().enabled = true;
#endif
	}


}
