/*
 * Shows or hides this object's renderer and its first child's renderer whenever the camera crosses
 * a horizontal Manhattan distance of 55 from the position cached in Start.
 */
using UnityEngine;

public class LightHouse : MonoBehaviour 
{
    Vector3 LightCoord;
    bool IAmVisible = true;
    
	void Start () 
    {
        LightCoord = this.transform.position;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // For example, a camera 30 units away in x and 20 in z gives a sum of 50, so the object
        // shows; 30 and 30 gives 60, so it hides.
        bool isVisible = Mathf.Abs(LightCoord.x - H_camera.CurCamera.transform.position.x) + Mathf.Abs(LightCoord.z - H_camera.CurCamera.transform.position.z) < 55;
        if (isVisible != IAmVisible)
        {
            IAmVisible = isVisible;
            this.transform.GetChild(0).GetComponent<Renderer>().enabled = IAmVisible;
            this.gameObject.GetComponent<Renderer>().enabled = IAmVisible;
        }
	}
}
