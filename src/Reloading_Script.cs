using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the reload on the player and keeps the zoom slider locked until it is over: the reload
/// animation, then the extra wait that the gun's reload time asks for.
/// </summary>
public class Reloading_Script : MonoBehaviour {
    public Animator reloadAnimator;
    public AudioSource reloadSound;
    public float reloadAnimationDuration = 4f;

    public bool readyForSlider = true;

    /// <summary>
    /// The reload time beyond the animation; negative when upgrades make it shorter than the
    /// animation.
    /// </summary>
    private float reloadWaitTime;

    public void ChangeReloadWaitTime(float f)
    {
        reloadWaitTime = f;
    }

    public void Reload()
    {
        readyForSlider = false;
        if (reloadAnimator != null)
        {
            reloadAnimator.Play("Reload");
        }
        if (reloadSound != null)
        {
            reloadSound.Play();
        }
        StopAllCoroutines();
        StartCoroutine(FinishReload(Mathf.Max(0f, reloadAnimationDuration + reloadWaitTime)));
    }

    IEnumerator FinishReload(float f)
    {
        yield return new WaitForSeconds(f);
        readyForSlider = true;
    }
}
