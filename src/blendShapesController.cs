/*
 * Animates a mesh with exactly two blend shapes by raising both weights by 1 each frame. Weights
 * wrap to 0 after passing 100, so one cycle lasts 101 frames; any other shape count is left
 * untouched.
 */
using UnityEngine;

public class blendShapesController : MonoBehaviour {
	int blendShapeCount;
	SkinnedMeshRenderer skinnedMeshRenderer;
	Mesh skinnedMesh;
	float blendSpeed = 1;
	float blendOne;
	float blendTwo;
	bool blendOneFinished;

	// Use this for initialization
	void Awake () {
	skinnedMeshRenderer = this.GetComponent<SkinnedMeshRenderer>();
		skinnedMesh = this.GetComponent<SkinnedMeshRenderer>().sharedMesh;
	}

	void Start () {
		blendShapeCount = skinnedMesh.blendShapeCount;
	}
	
	// Update is called once per frame
	void Update () {
		if(blendShapeCount ==2){
			blendOne ++;
			blendTwo ++;
			if(blendOne >100){
				blendOne=0;
			}
			if(blendTwo >100){
				blendTwo =0;
			}
			skinnedMeshRenderer.SetBlendShapeWeight(0,blendOne);
			skinnedMeshRenderer.SetBlendShapeWeight(1,blendTwo);
		}
	}
}
