/*
 * Scrolls a background tile and chains the next one. It moves every frame when moveitself is set,
 * otherwise only while Gamecontrol.BGmove is true. The sign of speed.x, fixed in Start, decides
 * which way the thresholds are compared. On crossing rerollP it spawns one copy of pf at spawnP
 * under the BG-tagged object, and past destroyP it removes itself.
 */
using UnityEngine;

public class RolloverBG : MonoBehaviour {

    public GameObject pf;
    public Vector3 speed;
    public Vector3 rerollP;
    public Vector3 destroyP;
    public Vector3 spawnP;
    /// <summary>
    /// Guards the spawn, so each tile creates at most one follower.
    /// </summary>
    bool respawnd;

    public bool moveitself;

    bool move;

    bool movetoleft;

	// Use this for initialization
	void Start () {
        // A zero or positive x speed uses the rightward comparisons.
        if (speed.x < 0)
        {
            movetoleft = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        move = Gamecontrol.BGmove;

        if (moveitself)
        {
            gameObject.transform.Translate(speed * Time.deltaTime);
        }
        else if (move)
        {
            gameObject.transform.Translate(speed * Time.deltaTime);
        }
        
        if (movetoleft)
        {
            if (gameObject.transform.position.x <= rerollP.x && respawnd == false)
            {
                respawnd = true;
                GameObject BG = GameObject.FindWithTag("BG");
                GameObject BGpf = Instantiate(pf, spawnP, Quaternion.identity) as GameObject;
                BGpf.transform.parent = BG.transform;
            }
            if (gameObject.transform.position.x <= destroyP.x)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (gameObject.transform.position.x >= rerollP.x && respawnd == false)
            {
                respawnd = true;
                GameObject BG = GameObject.FindWithTag("BG");
                GameObject BGpf = Instantiate(pf, spawnP, Quaternion.identity) as GameObject;
                BGpf.transform.parent = BG.transform;
            }
            if (gameObject.transform.position.x >= destroyP.x)
            {
                Destroy(gameObject);
            }
        }
	}
}
