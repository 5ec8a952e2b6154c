/*
 * Sets a blend shape weight by index on the assigned SkinnedMeshRenderer and holds a public list
 * of indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlendShapeBlender : MonoBehaviour {
	public SkinnedMeshRenderer Renderer;
	public List<int> OrdererdIndices;
	
	public void SetIndex(int index, float weightPct)
	{
		Renderer.SetBlendShapeWeight(index, weightPct);
	}
}
