using UnityEngine;

public class IOS_only : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// The object is kept only when PC_AS_IOS is set; otherwise it is destroyed at once.
		if(H_Core.PC_AS_IOS){return;}

		DestroyImmediate(gameObject);
	}
	
}
