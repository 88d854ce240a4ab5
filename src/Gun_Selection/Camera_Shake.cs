using System.Collections;
using UnityEngine;

namespace Gun_Selection
{
    /// <summary>
    /// Shakes its camera for a while, then puts it back where it was.
    /// </summary>
    public class Camera_Shake : MonoBehaviour
    {
        public Transform camTransform;
        public float shakeAmount = 0.1f;

        private Vector3 originalPos;
        private bool shaking;

        public void ShakeCamera(float duration)
        {
            // A shake during a shake only lengthens it, so the rest position is kept.
            if (!shaking)
            {
                originalPos = camTransform.localPosition;
            }
            StopAllCoroutines();
            StartCoroutine(Shake(duration));
        }

        IEnumerator Shake(float duration)
        {
            shaking = true;
            while (duration > 0f)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                duration -= Time.unscaledDeltaTime;
                yield return null;
            }
            camTransform.localPosition = originalPos;
            shaking = false;
        }
    }
}
