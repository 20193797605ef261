/*
 * Moves the character by hold-and-release input. Holding builds speed, releasing lets it coast
 * down, and when it stops it asks Gamecontrol to judge the landing. A tutorial mode runs the same
 * motion driven by public flags, and Update walks the character into place before the first turn.
 */
using UnityEngine;

public class Penguine_movement : MonoBehaviour {

    public bool Onaction;

    Gamecontrol Gamecontrol_script;

    float Acceleration;
    bool speedup;
    bool speeddown;
    public bool Startmove;
    public bool settrigger0;
    public bool settrigger1;

    Animator animator;

    public bool tutorial;
    public bool Tspeedup;
    public bool Tspeeddown;
    public bool Tstartmove;
    public bool inputNum;
    public bool Ttrigger0;
    public bool Ttrigger1;

    public AudioSource A_Speedup;
    public AudioSource A_Speeddown;

    // Use this for initialization
    void Start()
    {
        Gamecontrol_script = GameObject.FindWithTag("Gamecontrol").GetComponent<Gamecontrol>();
        animator = gameObject.GetComponent<Animator>();
    }

    void Update()
    {
        // Before the first turn, walks right 0.03 per frame in the floor's space until local x
        // reaches half the first floor's width minus 1.3.
        if (Startmove && Gamecontrol.Score == 0)
        {
            if (gameObject.transform.localPosition.x < Gamecontrol_script.Floor_length[0] / 200 - 1.3f)
            {
                gameObject.transform.Translate(new Vector3(0.03f, 0, 0));
            }
        }
    }

    void FixedUpdate()
    {
        if (Onaction)
        {
            // A press only counts when Gamecontrol allows input and no dash is in progress.
            if (speedup == false && speeddown == false && Gamecontrol_script.touchable && Input.GetMouseButton(0))
            {
                speedup = true;
                A_Speedup.Play();
                speeddown = false;                
                animator.SetTrigger("startmoving");
            }

            if (speedup)
            {
                // Release switches to coasting and clears touchable, so no second dash can start
                // this turn.
                if (Gamecontrol_script.touchable && Input.GetMouseButton(0) == false)
                {
                    speedup = false;
                    speeddown = true;
                    A_Speeddown.Play();
                    Gamecontrol_script.touchable = false;
                    animator.SetTrigger("stopspeeding");
                }
                // Speed rises 0.05 per fixed step and falls 0.01, so coasting lasts five times as
                // long as holding: 20 held steps reach 1.0, which then takes 100 steps to reach
                // zero.
                Acceleration += 0.05f;
                transform.Translate(new Vector3(Acceleration * Time.deltaTime, 0, 0));
            }

            if (speeddown)
            {
                Acceleration -= 0.01f;
                transform.Translate(new Vector3(Acceleration * Time.deltaTime, 0, 0));
            }

            // Stopping resets the state and turns Onaction off, so input is ignored until
            // Gamecontrol re-enables it, then reports to DetectPenguin.
            if (speeddown && Acceleration <= 0)
            {
                speeddown = false;
                A_Speeddown.Stop();
                speedup = false;
                Onaction = false;
                Acceleration = 0;
                animator.SetTrigger("standup");
                Gamecontrol_script.DetectPenguin();
            }

            // One-shot animator triggers, fired and cleared on the next fixed step, only while
            // Onaction or tutorial is on.
            if (settrigger0)
            {
                settrigger0 = false;
                animator.SetTrigger("reducespeed");
            }
            if (settrigger1)
            {
                settrigger1 = false;
                animator.SetTrigger("return");
            }
        }

        // Tutorial keeps Onaction off; inputNum plays the role of the held button, and speed only
        // changes while Ttrigger0 (rising) or Ttrigger1 (falling) is set.
        if (tutorial)
        {
            Onaction = false;
            if (Tspeedup == false && Tspeeddown == false && inputNum)
            {
                Tspeedup = true;
                Tspeeddown = false;
                animator.SetTrigger("startmoving");
            }

            if (Tspeedup & Ttrigger0)
            {
                if (inputNum == false)
                {
                    Tspeedup = false;
                    Tspeeddown = true;
                    animator.SetTrigger("stopspeeding");
                }
                Acceleration += 0.05f;
                transform.Translate(new Vector3(Acceleration * Time.deltaTime, 0, 0));
            }

            if (Tspeeddown & Ttrigger1)
            {
                Acceleration -= 0.01f;
                transform.Translate(new Vector3(Acceleration * Time.deltaTime, 0, 0));
            }

            // Ends the tutorial and clears its flags; unlike play mode, it does not call
            // DetectPenguin.
            if (Tspeeddown && Acceleration <= 0)
            {
                Tspeeddown = false;
                Tspeedup = false;
                Acceleration = 0;
                tutorial = false;
                Ttrigger0 = false;
                Ttrigger1 = false;
                animator.SetTrigger("standup");
            }

            if (settrigger0)
            {
                settrigger0 = false;
                animator.SetTrigger("reducespeed");
            }
            if (settrigger1)
            {
                settrigger1 = false;
                animator.SetTrigger("return");
            }
        }
    }
}
