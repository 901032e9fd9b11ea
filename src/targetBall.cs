/*
 * Spawns a ballPrefab every spawnRate seconds, the first one spawnRate seconds after start, at a
 * random x between spawnRangeMin and spawnRangeMax and at height spawnHeight. Each ball is
 * scheduled for removal after ballLifetime.
 */
using UnityEngine;

public class targetBall : MonoBehaviour
{
    public GameObject ballPrefab;
    public float spawnRate = 2f;
    public float spawnRangeMin = -5f;
    public float spawnRangeMax = 5f;
    public float spawnHeight = 12f;
    public float ballLifetime = 5f;

    private float nextSpawnTime;
    private GameObject spawnedBall;

    private void Start()
    {
        nextSpawnTime = Time.time + spawnRate;
    }

    private void Update()
    {
        if (Time.time >= nextSpawnTime)
        {
            SpawnBall();
            nextSpawnTime = Time.time + spawnRate;
        }
    }

    private void SpawnBall()
    {
        float randomX = Random.Range(spawnRangeMin, spawnRangeMax);
        Vector3 spawnPosition = new Vector3(randomX, spawnHeight, 0f);
        spawnedBall = Instantiate(ballPrefab, spawnPosition, Quaternion.identity);
        // Calling OnDestroy here schedules removal of the ball just spawned. Unity also calls it
        // when the spawner is destroyed, and then it again affects only the latest ball held in
        // spawnedBall.
        OnDestroy();
    }
    private void OnDestroy()
    {
        if (spawnedBall != null)
        {
            Destroy(spawnedBall, ballLifetime);
        }
    }
}
