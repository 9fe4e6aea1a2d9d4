using UnityEngine;

public class BoatLoss : MonoBehaviour
{
    private float speed;
    private float rotationSpeed;
	private float dir;
    private float timer; //krass horizontal movement, 1.5 = full movement speed in one direction
    private float rndTimer; //random duration of vertical movement

    private float changeDir; //random timer in one direction
	private float maxTime;//start descending after two and a half second

    void Start()
    {
        speed = 30;
        rotationSpeed = 700;
    }

    void OnEnable()
    {
		dir = 0;
		timer = 0;
		rndTimer = 0;
		changeDir = 0;
		maxTime = 2.5f;
		speed = 30;
        transform.localPosition = new Vector3(1.375f, 0.2f, 0);
        transform.localEulerAngles = new Vector3(0, 0, 25);
        transform.localScale = Vector3.one;
    }

    void Update()
    {
        transform.position += transform.right * speed * Time.deltaTime; //horizontal movement
        transform.position += Vector3.forward * 1 * Time.deltaTime; //to get behind other objects
        transform.Rotate(Vector3.forward * (dir * rotationSpeed) * Time.deltaTime); //krass horizontal rotation
		// LerpAngle clamps t to 0..1. Since maxTime starts at 2.5, there is no tilt for the first
		// 1.5 s, and the boat is fully at -90° by 2.5 s.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.LerpAngle(transform.localEulerAngles.z, -90, 1-maxTime)); //vertical rotation
        timer += Time.deltaTime; //krass horizontal
        speed += Time.deltaTime; 
        rndTimer += Time.deltaTime; //duration of vertical movement
		maxTime -= Time.deltaTime;

		// dir swings between -2 and 2 and sets the direction and strength of the spin.
		dir = 2 * Mathf.Sin(timer); //krass impulse

        // A new random interval starts when the old one runs out or the spin passes ±1.5. Adding
        // 0.5 to timer skips the sine ahead, away from the peak.
        if (rndTimer >= changeDir || dir >= 1.5f || dir <= -1.5f)//vertical descending
        {
            if (changeDir != 0)
            {
                timer += 0.5f;
            }
            rndTimer = 0;
            changeDir = Random.Range(0.1f, 0.5f);
        }

        // Both branches reduce to y < -5, so the boat is disabled below that height no matter the
        // time.
        if ((maxTime <= 0 && transform.position.y < -5) || (maxTime > 0 && transform.position.y < -5)) //ballon disappears
        {
            gameObject.SetActive(false);
        }
    }
}
