/*
 * Flies the menu camera between fixed points for the start, main, play and options screens. Button
 * handlers only change the target point, and Update eases position and rotation toward it each
 * frame. After Play is pressed, once the camera comes within 1 unit of the play point, the
 * showcase scene loads a second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MMM_3D : MonoBehaviour {
    public Transform startCanvasPoint;
    public Transform mainCanvasPoint;
    public Transform playCanvasPoint;
    public Transform optionCanvasPoint;
    public Camera mainCam;
    /// <summary>
    /// The current target point. Start snaps the camera onto the start point so it doesn't ease in
    /// from its scene position.
    /// </summary>
    Transform currentCanvasPoint;
    public bool readyToLoad;
    void Start()
    {
        currentCanvasPoint = startCanvasPoint;
        mainCam.transform.position = startCanvasPoint.position;
        mainCam.transform.eulerAngles = startCanvasPoint.eulerAngles;
    }
    void Update()
    {
        mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, currentCanvasPoint.position, Time.deltaTime * 5f);
        mainCam.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCam.transform.eulerAngles.x, currentCanvasPoint.eulerAngles.x, Time.deltaTime * 4f) ,Mathf.LerpAngle(mainCam.transform.eulerAngles.y, currentCanvasPoint.eulerAngles.y, Time.deltaTime * 4f), Mathf.LerpAngle(mainCam.transform.eulerAngles.z, currentCanvasPoint.eulerAngles.z, Time.deltaTime * 4f));
        mainCam.transform.eulerAngles = Vector3.Lerp(mainCam.transform.eulerAngles, currentCanvasPoint.eulerAngles, Time.deltaTime * 5f);
        // readyToLoad is cleared before Invoke, so the load is scheduled once rather than on every
        // frame the camera stays close.
        if(readyToLoad && Vector3.Distance(mainCam.transform.position, playCanvasPoint.position) <= 1f){
            readyToLoad = false;
            Invoke("LoadArmory", 1f);
        }
    }
    public void TapToPlay()
    {
        currentCanvasPoint = mainCanvasPoint;
    }
    public void Play()
    {
        currentCanvasPoint = playCanvasPoint;
        readyToLoad = true;
    }
    public void Options()
    {
        currentCanvasPoint = optionCanvasPoint;
    }
    public void Back()
    {
        currentCanvasPoint = mainCanvasPoint;
    }
    void LoadArmory()
    {
        SceneManager.LoadScene("Gun_Showcase");
    }
}
