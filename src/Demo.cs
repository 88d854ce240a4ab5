/*
 * Blends a mesh through morph targets 0 to 3 in turn, raising the current target's weight 0.01 per
 * frame while the previous one fades by the same step.
 */
using UnityEngine;

public class Demo : MonoBehaviour {

	// Demo script for progressive morphing

	public MeshMorphing meshMorphing;	

	private int currentIndex;
	private float curWeight;
	/// <summary>
	/// -1 means there is no target to fade yet.
	/// </summary>
	private int oldIndex = -1;
	

	public void Update () {
	

		curWeight += 0.01f;

		if (curWeight > 1f) {
			meshMorphing.ChangeWeight (currentIndex, 1f);
			curWeight = 0f;
			oldIndex = currentIndex;
			currentIndex ++;
			if (currentIndex > 3) currentIndex = 0;
		} else {
			if (oldIndex != -1) {
				float w = meshMorphing.GetWeight(oldIndex) - 0.01f;
				if (w < 0f) w = 0f;
				meshMorphing.ChangeWeight(oldIndex, w);
			}
			meshMorphing.ChangeWeight(currentIndex, curWeight);
		}
	}
}
