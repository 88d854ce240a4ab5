/*
 * Turns this object to face a target every frame. With autoScaling it also resizes the object by
 * distance so its apparent size stays steady. In that mode Start moves a camera and its candidate
 * viewpoints onto the parent and places the camera at one picked at random. OnDestroy removes
 * them, since they are no longer children.
 */
using UnityEngine;

public class Look_At_Exact : MonoBehaviour
{
    public Transform target;
    public Player_UI thePUI;
    public bool autoScaling;
    Vector3 initScale;
    public Camera taggedCamera;
    public Transform[] camPoints;
    void Start()
    {
        if(autoScaling){
            initScale = new Vector3(4f, 4f, 4f);
            taggedCamera.enabled = false;
            foreach(Transform t in camPoints){
                t.parent = transform.parent;
            }
            taggedCamera.transform.parent = transform.parent;
            Transform n = camPoints[Random.Range(0, camPoints.Length)];
            taggedCamera.transform.position = n.position;
            taggedCamera.transform.eulerAngles = n.eulerAngles;
        }
    }
    void Update()
    {
        transform.LookAt(target);
        if(autoScaling){
            if(thePUI.scopeFactor > 0 && thePUI.scopeFactor < 0.625f){
                // Example: distance 80 with scopeFactor 0.5 gives 4*1*0.5*2 = 4. Outside that
                // scope range, distance 100 gives 4*1*2 = 8.
                transform.localScale = initScale * (Vector3.Distance(transform.position, target.position) / 80f) * thePUI.scopeFactor * 2;
            }
            else{
                transform.localScale = initScale * (Vector3.Distance(transform.position, target.position) / 100f * 2f);
            }
        }
    }
    void OnDestroy()
    {
        Destroy(taggedCamera.gameObject);
        foreach(Transform t in camPoints){
            Destroy(t.gameObject);
        }
    }
}
