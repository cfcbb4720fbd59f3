/*
 * Each LateUpdate, which runs after the frame's Update calls, keeps this skybox mesh centred on
 * the current camera, 0.07 units lower.
 */
using UnityEngine;

public class SkyBoxAlign : MonoBehaviour
{
    public static MeshRenderer MyRneder;

    void Awake()
    {
        MyRneder = GetComponent<MeshRenderer>();
    }

    void LateUpdate()
    {
        transform.position = H_camera.CurCamera.transform.position - Vector3.up * 0.07f;
    }
}
