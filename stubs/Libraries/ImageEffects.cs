// Stand-in for Unity's Standard Assets image effects: camera effects that only keep their
// settings, as there is no renderer here.
namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : UnityEngine.MonoBehaviour { }
    public class ScreenOverlay : PostEffectsBase { public float intensity = 1f; }
    public class NoiseAndScratches : PostEffectsBase { public float grainIntensityMin = 0.1f, grainIntensityMax = 0.2f; }
    public class MotionBlur : PostEffectsBase { public float blurAmount = 0.8f; }
    public class VignetteAndChromaticAberration : PostEffectsBase { public float intensity = 0.375f, chromaticAberration = 0.2f; }
}
