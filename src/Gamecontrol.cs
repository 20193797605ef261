/*
 * Runs each round of a gap-crossing game. It keeps score, best score and coins in static fields
 * backed by PlayerPrefs, builds floor segments with an ice strip between each pair, spawns the
 * chosen character, and decides what happens where it stops. Finishedlogo (from Logo) or
 * Restartgame lays out the first floor and character. Startgame slides that floor left and adds
 * the next floor and ice, and Penguine_movement calls DetectPenguin when the character halts.
 * Floor_position, Floor_length and Ice_length grow by one entry per segment, newest last, and
 * other scripts read those last entries, so each entry must be added before its object spawns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Gamecontrol : MonoBehaviour
{
	/// <summary>
	/// Static, so Penguine_movement reads it as Gamecontrol.Score; Createfloor also uses it as the
	/// index of the floor just landed on.
	/// </summary>
	public static int Score;
    public static int Highscore;
    /// <summary>
    /// Best score at the start of the round; Gameover compares against it to decide whether to show
    /// the new-best badge, then catches it up.
    /// </summary>
    int Highscore_old;

    public GameObject ice;
    public GameObject floor;

    public GameObject player00;
    public GameObject player01;
    public GameObject player02;
    public GameObject player03;
    public GameObject player04;
    public GameObject player05;
    public GameObject player06;
    public GameObject player07;
    public GameObject player08;
    public GameObject player09;
    public GameObject Blackscreen;
    public GameObject UI_gameover;
    public GameObject UI_menu;
    public GameObject UI_score;
    public GameObject UI_shop;
    public GameObject UI_dshop;
    public GameObject Stone;
    public GameObject UI_tutor;

    public GameObject UI_noad;
    public GameObject New_hiscore;

	GameObject player;
	/// <summary>
	/// Gates input: Penguine_movement only starts or ends a dash while this is true, and clears it
	/// on release, so each turn allows one dash.
	/// </summary>
	public bool touchable;
	/// <summary>
	/// Set at the start of each failure coroutine, so Update's fall check and DetectPenguin stop
	/// acting for the rest of the round.
	/// </summary>
	public bool gameover;
	/// <summary>
	/// True while floors slide into place; Update skips its fall check during that time.
	/// </summary>
	public bool Onmoving;

    public Text Text_score;
    public Text Text_best;
    public Text Text_coins;
    public static int Coins;

    /// <summary>
    /// Spawned floor objects, index-aligned with Floor_position and Floor_length; index 0 is the
    /// first floor.
    /// </summary>
    List<GameObject> Floor_prefab = new List<GameObject>();
    List<GameObject> Ice_prefab = new List<GameObject>();

    /// <summary>
    /// X of each floor's right end, as DetectPenguin treats the last entry as the far edge of the
    /// landing floor; generated floors sit at y -1.5.
    /// </summary>
    public List<Vector3> Floor_position = new List<Vector3>();
    /// <summary>
    /// Widths in hundredths of a world unit: divide by 100 for world width, by 200 for half width,
    /// and by 16 for the x scale.
    /// </summary>
    public List<float> Floor_length = new List<float>();
    /// <summary>
    /// One entry per ice strip, in the same units; the last entry belongs to the current gap.
    /// </summary>
    public List<float> Ice_length = new List<float>();

    /// <summary>
    /// While true, RolloverBG objects without moveitself scroll; Standonfloor keeps it on for one
    /// second.
    /// </summary>
    public static bool BGmove;

    public GameObject BG00;
    public GameObject BG01;
    public GameObject BG02;
    public GameObject BG03;
    public GameObject BG04;
    GameObject BG;

    public AudioSource A_scroe;
    public AudioSource A_button;
    public UM_ad UM_ad_script;
	void Awake()
	{
		Input.multiTouchEnabled = false;

        Score = 0;
        // GetInt returns 0 for a missing key, so a first run starts with best score and coins at
        // 0.
        Highscore = PlayerPrefs.GetInt("Highscore");
        Highscore_old = Highscore;
        Coins = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("player00", 1);
    }
    void Update()
    {
        Text_score.text = Score.ToString();
        Text_best.text = Highscore.ToString();
        Text_coins.text = Coins.ToString();

        // Catches a character that slid past the landing floor's right end, with 0.02 of slack;
        // DetectPenguin leaves that case to this check. Standonair sets gameover before its first
        // yield, so it starts only once.
        if (gameover == false && player != null && Onmoving == false)
        {
            if (player.transform.position.x > Floor_position[Floor_position.Count - 1].x - 0.02f)
            {
                StartCoroutine("Standonair");
            }
        }

        // Best score is saved as soon as the running score ties or passes it, not only when the
        // round ends.
        if (Score >= Highscore)
        {
            Highscore = Score;
            PlayerPrefs.SetInt("Highscore", Highscore);
        }
    }

    public void Startgame()
    {
        StartCoroutine("StartgameC");
    }
    IEnumerator StartgameC()
    {
        UM_ad_script.LoadInterstitialAd();
        UI_score.SetActive(true);
        // Parenting the character to the first floor makes it ride along as that floor slides.
        player.transform.parent = Floor_prefab[0].transform;
        player.GetComponent<Penguine_movement>().Startmove = true;
        Onmoving = true;

        // Set before enabling Movetoposition, whose Start takes the last Floor_position entry
        // (index 0 here) as its destination; for example, length 256 gives -3.2 + 1.28 = -1.92.
        Floor_position[0] = new Vector3(-3.2f + Floor_length[0] / 200, -1.5f, 0);
        Floor_prefab[0].GetComponent<Movetoposition>().enabled = true;
        yield return new WaitForSeconds(1f);
        // Runs after the first floor has had a second to slide; Createfloor must precede
        // Createice, which reads the new floor's entries.
        Createfloor();
        Createice();

        yield return new WaitForSeconds(0.6f);
        touchable = true;
        gameover = false;
        Onmoving = false;

        // Hands control to Penguine_movement; turning Startmove off ends its automatic walk.
        player.GetComponent<Penguine_movement>().Onaction = true;
        player.GetComponent<Penguine_movement>().Startmove = false;
    }

    public void restart()
    {
        StartCoroutine("Restartgame");
    }

    IEnumerator Gameover()
    {
        if (Score >= Highscore)
        {
            Highscore = Score;
            PlayerPrefs.SetInt("Highscore", Highscore);
            // Submits the best score under the id "POI" and refreshes achievements through the
            // UM_achievement on the object tagged Gamecontrol.
            UM_GameServiceManager.Instance.SubmitScore("POI", Highscore);
            UM_achievement ach_script = GameObject.FindWithTag("Gamecontrol").GetComponent<UM_achievement>();
            ach_script.renewScore();
        }
        yield return new WaitForSeconds(1f);
        GameObject UI_GO = Instantiate(UI_gameover, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        // Highscore was raised earlier only if beaten, so this holds only for a round that set a
        // new best; the badge is parented to the game-over panel.
        if (Highscore > Highscore_old)
        {
            GameObject NewHiscore = Instantiate(New_hiscore, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            NewHiscore.transform.parent = UI_GO.transform;
            NewHiscore.transform.localPosition = new Vector3(186, 93, 0);
            Highscore_old = Highscore;
        }
        UI_score.SetActive(false);

        // When noAd is not 1, a score above 20 always shows an interstitial. Otherwise randomnum
        // in 0..99 shows an ad for 0-49 (50%), a rate prompt for 81-99 (19%), and nothing for
        // 50-80.
        int noAd = PlayerPrefs.GetInt("noAd");
        int randomnum = Random.Range(0, 100);
        if (noAd != 1)
        {
            if (Score > 20)
            {
                UM_ad_script.ShowInterstitialAd();
            }
            else
            {
                if (randomnum < 50)
                {
                    UM_ad_script.ShowInterstitialAd();
                }
                else if(randomnum > 80)
                {
                    new MobileNativeRateUs("Like Slide Hero?", "Please rate tosupport future updates!");
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the start screen: a new background and menu, old objects and lists cleared, then a
    /// fresh first floor and character with Score at 0.
    /// </summary>
    IEnumerator Restartgame()
    {
        yield return new WaitForSeconds(0.5f);
        CreateBG();
        Instantiate(UI_menu, new Vector3(0, 0, 0), Quaternion.identity);

        // The lists must be empty here because CreateFirstFloor and Createpenguine address index 0
        // directly.
        DestroyOldstuff();

		Score = 0;

        CreateFirstFloor();
		Createpenguine();
		
		touchable = false;
        // Keeps input off until Startgame hands control back.
        player.GetComponent<Penguine_movement>().Onaction = false;
    }

	/// <summary>
	/// Classifies the stop using the newest gap: ice runs from the previous floor's right end
	/// Floor_position[n-2] for Ice_length/100, and the landing floor from there to
	/// Floor_position[n-1]. For example, with previous end -2.2 and ice 50, x in (-2.2, -1.7) is
	/// ice and x from -1.7 to the landing end scores. At or below -2.2 gives Standstill, and beyond
	/// the landing end nothing happens here because Update's check covers it.
	/// </summary>
	public void DetectPenguin()
	{
		if (gameover == false)
		{
			touchable = false;
			float position_x = player.transform.position.x;
			
			if (position_x > (Floor_position[Floor_position.Count -2].x) && position_x < (Floor_position[Floor_position.Count -2].x + Ice_length[Ice_length.Count - 1] / 100))
			{
				StartCoroutine("Standonice");
			}
			else if (position_x < Floor_position[Floor_position.Count - 1].x && position_x >= (Floor_position[Floor_position.Count - 2].x + Ice_length[Ice_length.Count - 1] / 100 - 0.03f))
			{
				StartCoroutine("Standonfloor");
			}
			else if (position_x > Floor_position[Floor_position.Count - 1].x)
			{
			}
			else 
			{
				StartCoroutine("Standstill");
			}
		}
    }
	
	IEnumerator Standonice()
	{
		// Set at once so the other checks stop; after a one-second pause, the Drop components on
		// the character and the current ice strip are enabled.
		gameover = true;
		yield return new WaitForSeconds(1);
		player.GetComponent<Drop>().enabled = true;
        Ice_prefab[Ice_prefab.Count - 1].GetComponent<Drop>().enabled = true;
        yield return new WaitForSeconds(0.5f);
		StartCoroutine("Gameover");
	}
	
	IEnumerator Standonfloor()
	{
		Score++;
        A_scroe.Play();

		// The previous floor, the crossed ice and the character are parented to the landing floor,
		// so one StartMovement slides them all left until the landing floor's left end reaches
		// -3.2.
		Floor_prefab[Floor_prefab.Count - 2].transform.parent = Floor_prefab[Floor_prefab.Count - 1].transform;
		Ice_prefab[Ice_prefab.Count - 1].transform.parent = Floor_prefab[Floor_prefab.Count - 1].transform;
		player.transform.parent = Floor_prefab[Floor_prefab.Count - 1].transform;
		Floor_prefab[Floor_prefab.Count - 1].GetComponent<Movetoposition>().StartMovement();

        // Existing stones move along through their own Stone_movetoposition.
        GameObject[] Stones = GameObject.FindGameObjectsWithTag("stone");
        foreach (GameObject items in Stones)
        {
            items.GetComponent<Stone_movetoposition>().StartMovement();
        }

		Onmoving = true;
        // Stores the landing floor's post-slide right end now, so Createfloor and Createice
        // measure the next gap from where it will stop; length 100 gives -2.2.
        Floor_position[Floor_position.Count - 1] = new Vector3(-3.2f + Floor_length[Floor_length.Count - 1] / 100, -1.5f, 0);
		
        BGmove = true;

        yield return new WaitForSeconds(1f);

		// Runs after one second of sliding; Createfloor must come first because Createice reads
		// the new floor's position and length.
		Createfloor();
		Createice();

		BGmove = false;

        yield return new WaitForSeconds(1f);

		Onmoving = false;

		touchable = true;

		player.GetComponent<Penguine_movement>().Onaction = true;
	}

    IEnumerator Standonair()
    {
        gameover = true;
        player.GetComponent<Drop>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("Gameover");
    }

    /// <summary>
    /// Same fall sequence as Standonair, reached when the character stops short of the ice.
    /// </summary>
    IEnumerator Standstill()
    {
        gameover = true;
        player.GetComponent<Drop>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("Gameover");
    }

    void CreateFirstFloor()
    {
        // Starting floor, 256 wide, so its x scale is 256/16 = 16. Its Movetoposition stays off,
        // which also postpones that component's Start, until StartgameC enables it.
        Floor_position.Add(new Vector3(1.28f, -2, 0));
        Floor_length.Add(256);

        Floor_prefab.Add(Instantiate (floor, Floor_position[0], Quaternion.identity) as GameObject);
        Floor_prefab[0].GetComponent<Movetoposition>().enabled = false;
        Floor_prefab[0].transform.localScale = new Vector3(Floor_length[0]/16, 10, 1);
    }

	void Createfloor()
	{
        // Float Range includes both ends, so widths run from 51.2 to 150.
        Floor_length.Add(Random.Range(51.2f, 150f));
		// Floor_position[Score] is the floor just landed on and Floor_length[Score + 1] the width
		// added above, since one floor is added per point. The gap is at least 0.5: with landed
		// end -2.2 and new width 120, x ranges from -2.2 + 1.2 + 0.5 = -0.5 up to 3.1.
		float positionx0 = Random.Range(Floor_position[Score].x + Floor_length[Score + 1] / 100 + 0.5f, 3.1f); 
		Floor_position.Add(new Vector3(positionx0, -1.5f , 0));
		
		// The first gap is fixed: a 150-wide floor ending at x 1.
		if (Score == 0)
		{
            Floor_length[1] = 150;
			Floor_position[1] = new Vector3(1, -1.5f, 0);
		}
        // Spawned off to the right at x 5; its Movetoposition.Start reads the just-added position
        // as its destination and slides it there.
        Floor_prefab.Add(Instantiate (floor, new Vector3(5, -1.5f, 0), Quaternion.identity) as GameObject);
        Floor_prefab[Floor_prefab.Count - 1].transform.localScale = new Vector3(Floor_length[Floor_length.Count - 1] / 16, 10, 1);
        Createstone();
    }

    void Createstone()
    {
        // Integer Range gives 0..99, so the chance is 10% per point: none at score 0, 30% at 3,
        // and certain from 10 on.
        float random = Random.Range(0, 100);
        if (random < 10 * Score)
        {
            Instantiate(Stone, Floor_prefab[Floor_prefab.Count - 1].transform.position + new Vector3(-0.15f, 0.25f, 0), Quaternion.identity);
        }
    }

	void Createpenguine()
	{
        GameObject player0 = null;
        // A missing key reads as 0 and selects player00; values 0-9 each map to one prefab field.
        int playerNum = PlayerPrefs.GetInt("Player");
		switch (playerNum)
		{
		case 0:
			player0 = player00;
			break;
		case 1:
			player0 = player01;
			break;
		case 2:
			player0 = player02;
			break;
		case 3:
			player0 = player03;
			break;
		case 4:
			player0 = player04;
			break;
		case 5:
			player0 = player05;
			break;
		case 6:
			player0 = player06;
			break;
		case 7:
			player0 = player07;
			break;
		case 8:
			player0 = player08;
			break;
		case 9:
			player0 = player09;
			break;
		}
		// Spawns half a floor width left of Floor_position[0] and 0.51 above it; for the first
		// floor that is 1.28 - 1.28 = x 0, y -1.49.
		player = Instantiate(player0, Floor_position[0] - new Vector3(Floor_length[0] / 200, 0, 0) + new Vector3(0, 0.51f, 0), Quaternion.identity) as GameObject;
	}

    /// <summary>
    /// Replaces the current character with one built from the stored Player key.
    /// </summary>
    public void Switchplayer()
    {
        Destroy(player);
        Createpenguine();
    }

	void Createice()
	{
        // Ice fills the gap: the distance between the two newest right ends in hundredths, minus
        // the new floor's width. For example, (-0.5 - -2.2) * 100 - 120 = 50. The length is added
        // before spawning so Ice_increase can read it, and the strip is placed at the previous
        // floor's right end.
        Ice_length.Add((Floor_position[Floor_position.Count - 1].x - Floor_position[Floor_position.Count - 2].x) * 100 - Floor_length[Floor_length.Count - 1]);
        Ice_prefab.Add(Instantiate (ice, Floor_position[Floor_position.Count - 2], Quaternion.identity) as GameObject);
	}

    public void CreateBlackScreen()
    {
        Instantiate(Blackscreen, new Vector3(0, 0,0), Quaternion.identity);
    }

    void DestroyOldstuff()
    {
        // Destroys ice- and stone-tagged objects and the character, then empties every list.
        GameObject[] Ices = GameObject.FindGameObjectsWithTag("ice");
        foreach (GameObject items in Ices)
        {
            Destroy(items);
        }

        GameObject[] Stones = GameObject.FindGameObjectsWithTag("stone");
        foreach (GameObject items in Stones)
        {
            Destroy(items);
        }

        Destroy(player);

        Floor_position.Clear();
        Floor_length.Clear();
        Floor_prefab.Clear();
        Ice_length.Clear();
        Ice_prefab.Clear();
    }

    void CreateBG()
    {
        // Destroying the previous background first leaves one at a time; integer Range(0, 5)
        // yields 0..4, one value per case.
        Destroy(BG);
        
        int random = Random.Range(0,5);

        switch (random)
        {
            case 0:
                BG = Instantiate(BG00, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                break;
            case 1:
                BG = Instantiate(BG01, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                break;
            case 2:
                BG = Instantiate(BG02, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                break;
            case 3:
                BG = Instantiate(BG03, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                break;
            case 4:
                BG = Instantiate(BG04, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                break;
        }
    }

    public void CreateTutor()
    {
        Instantiate(UI_tutor, new Vector3(0, 0, 0), Quaternion.identity);
    }

    public void Createshop()
    {
        Instantiate(UI_shop, new Vector3(0, 0, 0), Quaternion.identity);
    }

    public void Createdshop()
    {
        Instantiate(UI_dshop, new Vector3(0, 0, 0), Quaternion.identity);
    }

    public void CreateNoad()
    {
        Instantiate(UI_noad, new Vector3(0, 0, 0), Quaternion.identity);
    }

    public void PlayAudio_button()
    {
        A_button.Play();
    }

    /// <summary>
    /// Called by Logo after its delay; sets up the first menu screen like Restartgame, but with
    /// nothing to clear.
    /// </summary>
    public void Finishedlogo()
    {
        Instantiate(UI_menu, new Vector3(0, 0, 0), Quaternion.identity);
        Score = 0;
        CreateFirstFloor();
        Createpenguine();
        CreateBG();
    }
}
