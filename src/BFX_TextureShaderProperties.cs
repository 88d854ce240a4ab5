/// <summary>
/// Eight texture property identifiers, each spelled with a leading underscore.
/// </summary>
public enum BFX_TextureShaderProperties {
	_MainTex,
	_DistortTex,
	_Mask,
	_Cutout,
	_CutoutTex,
	_Bump,
			_BumpTex,
	_EmissionTex
}
