using UnityEngine;

public class Drop : MonoBehaviour {

    /// <summary>
    /// Falling speed, which grows for as long as the object falls.
    /// </summary>
    public float speed;

	// Update is called once per frame
	void Update () {

		// Falls faster and faster: the speed grows by 10 units per second, every second.
		speed += 10 * Time.deltaTime;
		transform.Translate (new Vector3 (0, -speed * Time.deltaTime, 0));
	}
}
