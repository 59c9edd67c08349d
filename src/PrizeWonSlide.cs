/*
 * Lets the player trade PRIZE_COST coins for a hammer prize. On enable it shows the claim button
 * when the balance covers the cost, or the shortfall otherwise. Collect debits the coins, plays
 * one of four random sounds and opens the prize screen's hammer win.
 */
using UnityEngine;
using LANTAVAN.Server;
using BitAnalytics;

public class PrizeWonSlide : MonoBehaviour {
    public GameObject available;
    public GameObject notAvailable;
    public UnityEngine.UI.Text notAvailableText;
    public GameObject button, buttonOff;

    SoundFX[] sfx = new SoundFX[]{
        SoundFX.HammerTime1, SoundFX.HammerTime2, SoundFX.HammerTime3, SoundFX.HammerTime4
    };

    void OnEnable() {
        bool interactable = ScoreKeeper.Coins >= Constants.PRIZE_COST;
        available.SetActive(interactable);
        notAvailable.SetActive(!interactable);
        if (!interactable) {
            // Shows the shortfall. For example, a cost of 500 with 320 coins reads "180  COINS  TO
            // GO".
            notAvailableText.text = string.Format("{0}  COINS  TO  GO", Constants.PRIZE_COST - ScoreKeeper.Coins);
        }
        SetButtonState(interactable);
		Debug.Log("am I eligible: " + interactable);
    }

    void SetButtonState(bool interactable) {
        button.SetActive(interactable);
        buttonOff.SetActive(!interactable);
    }

    public void Collect() {
        ScoreKeeper.DebitCoins(Constants.PRIZE_COST);
        AudioManager.PlaySound(sfx[UnityEngine.Random.Range(0, sfx.Length)]);
        Analytics.Event( "Claimed Hammer With Coins");
        StateMachine.LoadState<PrizeScreen>(State.Prize).WinHammer();
    }
}
