/*
 * Builds a fading beam mesh as a child object and swings it back and forth, or, after TrackPlayer,
 * turns it toward the player. Ray-only lights get a fixed beam and never rotate.
 */
using UnityEngine;

public class Spotlight : MonoBehaviour {
	[SerializeField] private bool rayOnly;

	private GameObject lightObj;

	private float direction;
	private float angle;
	private float rotateSpeed;
	private Vector2 clampedAngle;

	private bool disable;
	private bool focusPlayer;
	private bool lerpTrack;
	private bool disableRotation;
	private Transform player;

	// Use this for initialization
	void Awake () {
		this.direction = 1f;
		this.angle = 0f;
		this.rotateSpeed = 50f;
		// The sweep range is 0 to 80 degrees.
		this.clampedAngle = new Vector2(280f - 200f, 0f);
		
		CreateLight();
	}

	void Start() {
		/*
		 * Kinda need this since spotlights are in the layout
		 * and the layout loads before the game controller
		 */
		if (GameController.Instance) {
			this.player = GameController.Instance.Player.transform;
		}
	}

	void OnEnable() {
		this.disable = false;
		// Each enable restarts with an eased approach and with tracking off.
		this.lerpTrack = true;
		this.focusPlayer = false;
	}

	void OnDisable() {
		// A rotating light that wasn't stopped is parked at 60 degrees when disabled.
		if (!this.rayOnly && !this.disable) {
			this.angle = 60f;
			this.transform.rotation = Quaternion.Euler(0, 0, angle);
		}
	}

	// Update is called once per frame
	void Update () {
		if (this.rayOnly || this.disable) return;

		if (this.focusPlayer) {
			FocusPlayer();
		} else {
			UpdateAngle();
		}
	}

	void FocusPlayer() {
		// The beam points along local negative y, and the angle is measured from the up axis
		// toward positive x. The mapping below turns this into the sweep's range. For a player
		// offset of (0.2, -1), atan2 gives about 168.7, which maps to 51.3 and falls inside 0 to
		// 80, so the light tracks.
		float curAngle = GetDegAngleOfCartesianVector(this.player.position - this.transform.position);
		
		curAngle = curAngle < 180f ? 220f - curAngle : curAngle + 40f;
		
		curAngle %= 360f;
		
		if (curAngle > 0f && curAngle < this.clampedAngle.x) {
			if (lerpTrack) {
				// The light eases toward the target until it is within 0.25 degrees, then snaps to
				// it every frame.
				this.angle = Mathf.Lerp(this.angle, curAngle, 1.5f*Time.deltaTime);
				if (Mathf.Abs(this.angle-curAngle) < .25f) this.lerpTrack = false;
			} else {
				this.angle = curAngle;
			}
			this.transform.rotation = Quaternion.Euler(0f, 0f, this.angle);
		} else {
			// Focus is dropped only after the light has locked on. While it is still easing, an
			// out-of-range frame just sweeps once and keeps the focus.
			if(!this.lerpTrack) {
				this.focusPlayer = false;
			}
			UpdateAngle();
		}
	}

	void UpdateAngle() {
		// Direction flips once the angle passes 80 going up or drops below 0 going down, so the
		// light can overshoot by up to one frame's step at 50 degrees per second.
		if ((this.direction == 1 && this.angle > this.clampedAngle.x) || 
		    (this.direction == -1 && this.angle < -this.clampedAngle.y)) {
			this.direction *= -1;
		}
		// Once the light is left of the camera's left edge, moving up and below the middle of the
		// range (40 degrees), it stops rotating for good until it is enabled again.
		if (this.transform.position.x < ScreenInfo.cameraLeft && this.direction == 1 &&
		    this.angle < ((this.clampedAngle.x - this.clampedAngle.y)/2)) {
			this.disable = true;
		}
		this.angle += this.direction*this.rotateSpeed*Time.deltaTime;
		
		this.transform.rotation = Quaternion.Euler(0, 0, angle);
	}

	private void CreateLight() {
		this.lightObj = new GameObject("Light");
		this.lightObj.transform.parent = this.transform;
		this.lightObj.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		this.lightObj.transform.localEulerAngles = new Vector3(0f, 0f, 328f);

		MeshFilter curFilter = (MeshFilter)this.lightObj.AddComponent(typeof(MeshFilter));
		if (this.rayOnly) {
			curFilter.mesh = CreateMesh(3f, 7f, 11f);
			curFilter.mesh.colors = this.getMeshColors(curFilter.mesh.uv, new Color(1f, 1f, 1f, 0.25f));
		} else {
			// A non-ray beam is sized by the holder's x scale, and the ray-only beam has fixed
			// dimensions.
			float scaleFactor = this.transform.localScale.x;
	
			curFilter.mesh = CreateMesh(0.6f*scaleFactor, 3f*scaleFactor, 17.5f*scaleFactor);
			curFilter.mesh.colors = this.getMeshColors(curFilter.mesh.uv, new Color(1f, 1f, 1f, .5f));
		}

		this.lightObj.AddComponent(typeof(MeshRenderer));
	}

	private Mesh CreateMesh(float baseWidth, float endWidth, float height) {
		Mesh mesh = new Mesh();
		mesh.name = "Spotlight";

		// Three quads form the beam from its top edge at y 0 down to negative height: a left
		// fringe, a middle core and a right fringe. The bottom spreads wider than the top.
		Vector3[] verts = new Vector3[] {
			new Vector3(-baseWidth*.5f, 0.00f, 0.01f),
			new Vector3(-baseWidth*.75f, 0.00f, 0.01f),
			new Vector3(-endWidth*.75f, -height, 0.01f),
			new Vector3(-endWidth, -height, 0.01f),

			new Vector3(-baseWidth*.5f, 0.00f, 0.01f),
			new Vector3(+baseWidth*.5f, 0.00f, 0.01f),
			new Vector3(+endWidth*.75f, -height, 0.01f),
			new Vector3(-endWidth*.75f, -height, 0.01f),
			
			new Vector3(+baseWidth*.5f, 0.00f, 0.01f),
			new Vector3(+baseWidth*.75f, 0.00f, 0.01f),
			new Vector3(+endWidth*.75f, -height, 0.01f),
			new Vector3(+endWidth, -height, 0.01f)
		};

		Vector2[] uvs = new Vector2[] {
			new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f),
			new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f),
			new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f)
		};

		int[] tris = new int[] {
			// Left
			0, 1, 2,
			1, 2, 3,
			// Middle
			4, 5, 6,
			4, 6, 7,
			// Right
			8, 9, 10,
			9, 10, 11
		};
		
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.triangles = tris;

		mesh.RecalculateNormals();

		return mesh;
	}

	/// <summary>
	/// Expects the 12-vertex layout from CreateMesh. The outer edge vertices become fully
	/// transparent and the inner top vertices get a quarter of the base alpha. With base alpha 0.5,
	/// the top is 0.125 and the bottom core stays 0.5, so the beam fades sideways and toward its
	/// source.
	/// </summary>
	private Color[] getMeshColors(Vector2[] uv, Color baseColor) {
		Color[] res = new Color[uv.Length];

		for (var i = 0; i < uv.Length; i++) {
			res[i] = baseColor;
		}

		res[1].a = 0f;
		res[3].a = 0f;
		res[9].a = 0f;
		res[11].a = 0f;

		res[4].a = baseColor.a*.25f;
		res[0].a = baseColor.a*.25f;
		res[5].a = baseColor.a*.25f;
		res[8].a = baseColor.a*.25f;

		return res;
	}

	private float GetDegAngleOfCartesianVector(Vector2 cartCoord) {
		return Mathf.Atan2(cartCoord.x, cartCoord.y)*Mathf.Rad2Deg;
	}
	
	public void SetMaterial(Material mat) {
		this.lightObj.renderer.sharedMaterial = mat;
	}

	public void DisableRotation() {
		this.disable = true;
	}

	/// <summary>
	/// Tracking relies on the player reference, which Start only sets when a GameController exists.
	/// </summary>
	public void TrackPlayer() {
		this.focusPlayer = true;
	}
}
