using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the zoom slider locked while the player reloads: for the reload animation, then the extra
/// wait that the gun's reload time asks for.
/// </summary>
public class Reloading_Script : MonoBehaviour {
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
        StopAllCoroutines();
        StartCoroutine(FinishReload(reloadAnimationDuration + reloadWaitTime));
    }

    IEnumerator FinishReload(float f)
    {
        yield return new WaitForSeconds(f);
        readyForSlider = true;
    }
}
