using UnityEngine;

public class HoverScript : MonoBehaviour {

	[SerializeField]
	private float floatingFrequency = 3; // How fast should the object bob up and down?
	[SerializeField]
	private float floatingRange = 3; // How much space should the object travel up and down?
	[SerializeField]
	private float floatingOffset; // Where should the floating start?
	[SerializeField]
	private bool RandomOffset;

	Transform myTransform;
	Transform myParentTransform;

	bool doHover;

	bool collected;

	float sinOffset;

	void OnEnable () 
	{
		doHover = true;
		collected = false;
	}

	void Start () 
	{
		if(RandomOffset)
		{
			// A random phase of up to π/4 keeps neighbouring objects from bobbing in sync.
			floatingOffset = Random.Range(0.0f, Mathf.PI/4.0f);
		}

		myTransform = transform;
		myParentTransform = myTransform.parent;

		// Keep the starting local height so the bob is centred on it and follows the parent's y.
		sinOffset = myTransform.localPosition.y;
	}

	void Update () 
	{
		if( doHover && !collected ){
			// y = parent y + base + sin((t + offset) * frequency) * range, so the object moves up
			// to range units above and below its base.
			myTransform.position = new Vector3 (myTransform.position.x, myParentTransform.position.y + sinOffset + (Mathf.Sin((Time.time+floatingOffset)*floatingFrequency)*floatingRange), myTransform.position.z);
		}
	}

	public void DoHover(bool doHover){
		this.doHover = doHover;
	}

	public void Collect(bool collect = true){
		collected = collect;
	}

}
