using UnityEngine;

public class bakedLightmaps : MonoBehaviour {
	/// <summary>
	/// Start reads its length, so this must be assigned.
	/// </summary>
	public GameObject[] staticMeshes ;
	// Use this for initialization
	void Start () {
		for(int i =0;i<staticMeshes.Length;i++){
			
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
