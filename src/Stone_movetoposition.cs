/*
 * Slides this object left at 6 units per second until its x reaches position0.x, then places it at
 * that x at height -1.5, shifted 0.15 left and 0.25 up.
 */
using UnityEngine;

public class Stone_movetoposition : MonoBehaviour
{
    // Start is called before the first frame update
    public Vector3 position0;
    public bool start;
    private Gamecontrol Gamecontrol_script;

    void Start()
    {
        Gamecontrol_script = GameObject.FindWithTag("Gamecontrol").GetComponent<Gamecontrol>();
        position0 = Gamecontrol_script.Floor_position[Gamecontrol_script.Floor_position.Count - 1];
        start = true;
    }

    public void StartMovement(){
        // Start targets the last Floor_position; this instead uses the last Floor_length, e.g. 200
        // gives x = -3.2 + 2 = -1.2.
        position0 = new Vector3(-3.20f + Gamecontrol_script.Floor_length[Gamecontrol_script.Floor_length.Count - 1]/100f, -1.5f, 0);
        start = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(start){
            
            transform.Translate(new Vector3(-6f*Time.deltaTime, 0, 0));
            if(gameObject.transform.position.x <= position0.x){
                start = false;
                transform.position = new Vector3(position0.x, -1.5f, 0) + new Vector3(-0.15f, 0.25f, 0);
            }
        }
    }
}
