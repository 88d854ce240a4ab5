// Stand-in for the MeshMorphing plug-in: keeps the blend weight of each morph target, as there is
// no mesh deformation here.
using System.Collections.Generic;
using UnityEngine;

public class MeshMorphing : MonoBehaviour
{
    readonly Dictionary<int, float> weights = new Dictionary<int, float>();
    public void ChangeWeight(int index, float weight) { weights[index] = Mathf.Clamp01(weight); }
    public float GetWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0f;
}
