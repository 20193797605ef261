/*
 * Grows a newly spawned ice strip from zero width to the newest gap's size, playing a sound while
 * it grows.
 */
using UnityEngine;
using System.Collections;

public class Ice_increase : MonoBehaviour {

    public bool ready;
    float ScaleX;

    Gamecontrol Gamecontrol_script;

    public AudioSource A_ice;
    // Use this for initialization
    void Start()
    {
        Gamecontrol_script = GameObject.FindWithTag("Gamecontrol").GetComponent<Gamecontrol>();
        // Reads the last Ice_length, which Createice adds before spawning; for example, 52 gives a
        // target x scale of 2.
        ScaleX= Gamecontrol_script.Ice_length[Gamecontrol_script.Ice_length.Count - 1]/26;
        gameObject.transform.localScale = new Vector3(0, 1, 1);

        StartCoroutine("increase");
    }

    IEnumerator increase()
    {
        A_ice.Play();
        // Seven steps, i = 0..6, 0.1 s apart, so the last step lands exactly on ScaleX.
        for(int i = 0; i < 7; i++)
        {
            gameObject.transform.localScale = new Vector3(ScaleX/6*i, 1, 1);
            yield return new WaitForSeconds(0.1f);
        }
        A_ice.Stop();
    }
}
