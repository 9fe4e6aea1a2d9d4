using UnityEngine;

/// <summary>
/// Moves the _CutOff shader value between 0.4 and 0.6 over a period of about 3.5 seconds.
/// </summary>
public class wobbler : MonoBehaviour {
private Material[] wMaterials;
	private int shaderValID;
	private float speed = 1.8f;
	// Use this for initialization
	void Start () {
		// .materials returns copies for this renderer, so other objects sharing the material are
		// not affected.
		wMaterials = this.GetComponent<MeshRenderer>().materials;
		shaderValID = Shader.PropertyToID("_CutOff");
	
	}
	
	// Update is called once per frame
	void Update () {
		foreach (Material mat in wMaterials){
			mat.SetFloat(shaderValID,Mathf.Sin(Time.time*speed)*0.1f+0.5f);
		}
	}
}
