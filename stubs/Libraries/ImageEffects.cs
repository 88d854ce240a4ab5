// Stand-in for Unity's Standard Assets image effects: camera effects that only keep their
// settings, as there is no renderer here.
namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : UnityEngine.MonoBehaviour { }
    public class ScreenOverlay : PostEffectsBase { public float intensity = 1f; }
    public class NoiseAndScratches : PostEffectsBase { }
    public class MotionBlur : PostEffectsBase { public float blurAmount = 0.8f; }
    public class VignetteAndChromaticAberration : PostEffectsBase { }
}
