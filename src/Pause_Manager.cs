/*
 * Three toggle knobs slide between x = -22 when off and x = 23 when on. The toggle methods only
 * flip the flags, and Update eases each knob toward its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause_Manager : MonoBehaviour
{
    
    public Image soundToggleImage;
    public Image musicToggleImage;
    public Image controlsToggleImage;
    public bool soundOn;
    public bool musicOn;
    public bool controlsRight;

    // Update is called once per frame
    void Update()
    {
        // unscaledDeltaTime keeps the knobs moving when Time.timeScale is 0. Each frame closes
        // 10*dt of the gap, about 17% at 60 fps.
        if(soundOn==false)
            soundToggleImage.rectTransform.anchoredPosition = Vector2.Lerp(soundToggleImage.rectTransform.anchoredPosition, new Vector2(-22,0),Time.unscaledDeltaTime*10);
        else
            soundToggleImage.rectTransform.anchoredPosition = Vector2.Lerp(soundToggleImage.rectTransform.anchoredPosition, new Vector2(23,0),Time.unscaledDeltaTime*10);

        if(musicOn==false)
            musicToggleImage.rectTransform.anchoredPosition = Vector2.Lerp(musicToggleImage.rectTransform.anchoredPosition, new Vector2(-22,0),Time.unscaledDeltaTime*10);
        else
            musicToggleImage.rectTransform.anchoredPosition = Vector2.Lerp(musicToggleImage.rectTransform.anchoredPosition, new Vector2(23,0),Time.unscaledDeltaTime*10);

        if(controlsRight==false)
            controlsToggleImage.rectTransform.anchoredPosition= Vector2.Lerp(controlsToggleImage.rectTransform.anchoredPosition, new Vector2(-22,0),Time.unscaledDeltaTime*10);
        else
            controlsToggleImage.rectTransform.anchoredPosition= Vector2.Lerp(controlsToggleImage.rectTransform.anchoredPosition, new Vector2(23,0),Time.unscaledDeltaTime*10);        
    }

    /// <summary>
    /// Flips the flag only; Update moves the knob.
    /// </summary>
    public void ToggleSound(){
        soundOn=!soundOn;
    }
    public void ToggleMusic(){
        musicOn=!musicOn;
    }
    public void ToggleControls(){
        controlsRight=!controlsRight;
    }
}
