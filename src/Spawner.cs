/*
 * Fills the level in Start. It first spawns BroGame's maxItems item prefabs, then puts a trap
 * prefab on every remaining spawn point. Each spawn picks a random point and removes it from
 * spawnPoints, so no point is used twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{

    public List<Transform> spawnPoints;
    public GameObject itemPrefab;
    public GameObject mouseTrapsPrefab;

    public int spawnCount;

    // Use this for initialization
    void Start()
    {
        spawnCount = BroGame.Instance.maxItems;

        for (int i = spawnCount; i > 0; i--)
        {
            SpawnItem();
        }
        // The bound is read after the item spawns have removed their points, so traps fill exactly
        // the rest: 10 points and 4 items leave 6 traps.
        for (int i = spawnPoints.Count; i > 0; i--)
        {
            SpawnTraps();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SpawnItem()
    {
        int index = Random.Range(0, spawnPoints.Count);

        Instantiate(itemPrefab, spawnPoints[index].position, Quaternion.identity);

        spawnPoints.RemoveAt(index);
    }
    void SpawnTraps()
    {
        int index = Random.Range(0, spawnPoints.Count);

        Instantiate(mouseTrapsPrefab, spawnPoints[index].position, Quaternion.identity);

        spawnPoints.RemoveAt(index);
    }
}
