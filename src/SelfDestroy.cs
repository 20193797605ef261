/*
 * Destroys its own object a seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class SelfDestroy : MonoBehaviour {

    public float a;
	// Use this for initialization
	void Start () {
        StartCoroutine("SelfDestroyer");
	}

    IEnumerator SelfDestroyer()
    {
        yield return new WaitForSeconds(a);
        Destroy(gameObject);
    }
}
