/*
 * Spawns clouds as children of this object. Start launches a self-restarting coroutine that drops
 * one cloud at the spawner's x at a set rate, and it may also pre-fill the stretch toward
 * FlyDistance. Each cloud gets a random scale, height, depth and speed. FlyDistance is handed to
 * each cloud as the point where it fades away.
 */
using UnityEngine;
using System.Collections;

public class CloudSpawner : MonoBehaviour {

    [SerializeField]
    float SpawnArea, FlyDistance, frequency;
    [SerializeField]
    Vector2 SpeedLimit, yDiff;
    [SerializeField]
    Transform CloudPrefab;

    void Start()
    {
        StartCoroutine(SpawnCloud());

        float x = 0;
        // Pre-fill runs only when FlyDistance is 0 or less and places a cloud every 17 units from
        // x = -17; FlyDistance -40 gives clouds at -17, -34 and -51.
        while (x >= FlyDistance)
        {
            x -= 50f - 33f;
            SpawnCloud(Random.Range(2f, 5f),
              transform.position + new Vector3(x, Random.Range(-SpawnArea, SpawnArea), Random.Range(yDiff.x, yDiff.y)),
              Random.Range(SpeedLimit.x, SpeedLimit.y));
        }
        // Clouds spawned afterwards copy this white colour at 0.65 alpha, though each cloud's
        // Start resets the alpha to 0 and fades in.
        CloudPrefab.transform.Find("Clowd").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.65f);
    }

    void SpawnCloud(float size, Vector3 position, float speed)
    {
        Transform Prefab;
        Prefab = Instantiate(CloudPrefab, transform.position, Quaternion.identity) as Transform;
        CloudScript CS = Prefab.GetComponent<CloudScript>();
        Prefab.parent = transform;
        Prefab.localScale = new Vector3(size, size, size);
        Prefab.position = position ;
        CS.speed = speed;
        CS.maxdist = FlyDistance;
        CS.IsPrefab = false;
    }

    IEnumerator SpawnCloud()
    {
        SpawnCloud(Random.Range(2f, 5f),
            transform.position+new Vector3(0f, Random.Range(-SpawnArea, SpawnArea), Random.Range(yDiff.x, yDiff.y)),
            Random.Range(SpeedLimit.x, SpeedLimit.y));
        // The rate is floored at 0.05, so the wait is at most 20 s; frequency 0.5 gives one cloud
        // every 2 s.
        yield return new WaitForSeconds(1f/Mathf.Max(0.05f,frequency));
        // Each pass starts a fresh coroutine for the next cloud instead of looping.
        StartCoroutine(SpawnCloud());
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position + new Vector3(0f, -SpawnArea, 0f), transform.position + new Vector3(0f, SpawnArea, 0f));
        Gizmos.DrawLine(transform.position + new Vector3(FlyDistance, -SpawnArea, 0f), transform.position + new Vector3(FlyDistance, SpawnArea, 0f));
    }
}
