using UnityEngine;

/// <summary>
/// The scene object "HighscoresignSpawner" of endless levels: puts the highscore sign where the
/// player's record ends, record / ScrollController.distanceToMeter units beyond the run's start x.
/// </summary>
public class HighScoreSignSpawner : MonoBehaviour
{
	// The run starts 2.35 units along, as GameController.Restart passes too.
	private const float startX = 2.35f;

	[SerializeField] private GameObject signPrefab;

	private GameObject sign;

	private void Start()
	{
		if (GameController.Instance.IsEndlessLevel())
			SpawnStageSign(startX);
	}

	public void Reset()
	{
		if (sign != null)
			Destroy(sign);
		sign = null;
	}

	/// <summary>
	/// Without a record there is no sign.
	/// </summary>
	public void SpawnStageSign(float x)
	{
		int record = GameController.Instance.GetPlayerHighscore();
		if (record <= 0)
			return;
		Vector3 position = new Vector3(x + record / ScrollController.distanceToMeter, transform.position.y, transform.position.z);
		sign = (GameObject)Instantiate(signPrefab, position, Quaternion.identity);
	}
}
