// Stand-in for Unity's Standard Assets image effects: camera effects that only keep their
// settings, as there is no renderer here.
namespace UnityStandardAssets.ImageEffects
{
    public class ScreenOverlay : UnityEngine.MonoBehaviour { public float intensity = 1f; }
    public class NoiseAndScratches : UnityEngine.MonoBehaviour { }
    public class MotionBlur : UnityEngine.MonoBehaviour { public float blurAmount = 0.8f; }
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { }
}
