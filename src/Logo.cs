/*
 * Waits time seconds after waking, then has Gamecontrol build the menu and first floor, and
 * removes the logo.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {

	public float time;
	public Gamecontrol Gamecontrol;

    void Awake()
    {
        StartCoroutine("logodisplay");
    }

	IEnumerator logodisplay()
	{
		yield return new WaitForSeconds(time);
		Gamecontrol.Finishedlogo();
		Destroy(gameObject);
	}
}
