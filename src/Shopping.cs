/*
 * Runs one shop item: a price label, a cover removed once bought, and a button that picks the item
 * as the player. Ownership and the chosen item persist in PlayerPrefs, under the ProductName key
 * and the shared "Player" key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shopping : MonoBehaviour
{
    public GameObject cover;
    public string ProductName;
    public int ProductCode;
    public int price;
    public bool sold;
    int PlayerChoice;
    public Button Button_switch;
    public Text Text_price;
    
    void Start()
    {
        Text_price.text = price.ToString();
        Button_switch.interactable = true;
        // The item counts as owned when its name holds 1; the switch button is disabled only if
        // its code matches the saved choice.
        if(PlayerPrefs.GetInt(ProductName) == 1){
            Destroy(cover);
            PlayerChoice = PlayerPrefs.GetInt("Player");
            if(PlayerChoice == ProductCode){
                Button_switch.interactable = false;
            }else{
                Button_switch.interactable = true;
            }
        }
    }

    public void detectprice(){
        int Coins = PlayerPrefs.GetInt("Coins");
        // Buys only when the balance covers the price, e.g. 120 coins at price 100 leaves 20.
        if(Coins >= price){
            Coins = Coins - price;
            Gamecontrol.Coins = Coins;
            PlayerPrefs.SetInt("Coins", Coins);
            Destroy(cover);
            sold = true;
            PlayerPrefs.SetInt(ProductName, 1);
            UM_achievement achievement = GameObject.FindWithTag("Gamecontrol").GetComponent<UM_achievement>();
            achievement.renewunlock();
        }
        
    }
    
    public void setplayer(){
        Gamecontrol Gamecontrol_script = GameObject.FindWithTag("Gamecontrol").GetComponent<Gamecontrol>();
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("playerbutton");
        // Re-enables every tagged button first, so only this one ends up disabled.
        foreach(GameObject button in buttons){
            button.GetComponent<Button>().interactable = true;
        }
        this.Button_switch.interactable = false;
        PlayerPrefs.SetInt("Player", ProductCode);
        Gamecontrol_script.Switchplayer();
    }
}
