/*
 * Slides a floor left at 6 units per second until it reaches a target x, then snaps it onto y
 * -1.5. In Start the target is the last Floor_position entry, so that entry must exist before the
 * floor spawns or is enabled. StartMovement later retargets the floor so its left end stops at
 * -3.2.
 */
using UnityEngine;

public class Movetoposition : MonoBehaviour {

    public Vector3 position0;
	public bool start;

    Gamecontrol Gamecontrol_script;

    void Start()
    {
        Gamecontrol_script = GameObject.FindWithTag("Gamecontrol").GetComponent<Gamecontrol>();
        position0 = Gamecontrol_script.Floor_position[Gamecontrol_script.Floor_position.Count - 1];
		start = true;
	}

	public void StartMovement()
	{
		position0 = new Vector3(-3.2f + Gamecontrol_script.Floor_length[Gamecontrol_script.Floor_length.Count - 1] / 100, -1.5f,0);
		start = true;
	}

	// Update is called once per frame
	void Update () {

		if (start)
        {
			transform.Translate (new Vector3 (-6 * Time.deltaTime, 0, 0));
			if (gameObject.transform.position.x <= position0.x)
            {
				start = false;
				transform.position = new Vector3(position0.x , -1.5f , 0);
			}
		}
        
        // Raises a floor sitting below -1.5 by 0.1 per frame; the first floor, at -2, rises in
        // about five frames once enabled.
        if (gameObject.transform.position.y < -1.5f)
        {
			transform.Translate(new Vector3(0,0.1f,0));
		}
	}
}
