/*
 * Spawns snow without end: every gap seconds it places quantity_per_gap snow prefabs at random
 * points in the box between SpawnPosition0 and SpawnPosition1, parented to this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowingBGspawner : MonoBehaviour
{
    // Start is called before the first frame update
    
    public Vector3 SpawnPosition0;
    public Vector3 SpawnPosition1;
    public float gap;
    public int quantity_per_gap;
    public GameObject snow;
    
    void Start()
    {
        StartCoroutine("SpawnSnow");
    }

    IEnumerator SpawnSnow(){
        yield return new WaitForSeconds(gap);
        for(int i = 0; i < quantity_per_gap; i++){
            Vector3 SpawnPosition = new Vector3(Random.Range(SpawnPosition0.x, SpawnPosition1.x), Random.Range(SpawnPosition0.y, SpawnPosition1.y), Random.Range(SpawnPosition0.z, SpawnPosition1.z));
            GameObject prefab = Instantiate(snow, SpawnPosition, Quaternion.identity) as GameObject;
            prefab.transform.parent = gameObject.transform;
        }
        // Starting a new coroutine repeats the wait before each batch.
        StartCoroutine("SpawnSnow");
    }
}
