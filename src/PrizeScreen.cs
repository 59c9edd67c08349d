using System;
using CodeStage.AntiCheat.ObscuredTypes;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a present; tapped open, it reveals the prize won. The prize is credited when won, so
/// leaving early loses nothing.
/// </summary>
public class PrizeScreen : UIState
{
    public GameObject presentPrefab;
    public Transform presentSpot;

    public GameObject coinsReveal;
    public Text coinsText;
    public GameObject hammerReveal;
    public Transform hammerSpot;

    /// <summary>
    /// The state loaded on leaving. Set back to GameOver each time the screen is left.
    /// </summary>
    public State ExitState = State.GameOver;

    GameObject _present;
    GameObject _hammer;
    int _coins;
    int _wonHammer = -1;
    bool _isHelpTime;
    bool _revealed;

    public override State State { get { return State.Prize; } }

    public override void Enter(Action callback = null)
    {
        coinsReveal.SetActive(false);
        hammerReveal.SetActive(false);
        _revealed = false;

        _present = Instantiate(presentPrefab, presentSpot.position, presentSpot.rotation) as GameObject;
        _present.GetComponentInChildren<PresentHandler>().Setup(this);
        _present.transform.parent = presentSpot;

        base.Enter(callback);
    }

    public void WinCoins(int amount, CoinPrize prize, bool isHelpTime)
    {
        Debug.Log("Won " + amount + " coins: " + prize);
        Win(amount, -1, isHelpTime);
    }

    /// <summary>
    /// The prize cost is already debited: a random unowned hammer becomes owned.
    /// </summary>
    public void WinHammer()
    {
        var unowned = HammerList.Instance.UnownedHammers();
        int hammer = unowned[UnityEngine.Random.Range(0, unowned.Count)];
        Debug.Log("Won hammer " + hammer);
        UserAssistant.AddHammer(hammer);
        Win(0, hammer, false);
    }

    /// <summary>
    /// A bought offer: the hammer is already owned, the bonus coins come with it.
    /// </summary>
    public void HammerReveal(int hammer, ObscuredInt bonusCoins)
    {
        Debug.Log("Revealing hammer " + hammer + " with " + bonusCoins + " bonus coins");
        Win(bonusCoins, hammer, false);
    }

    void Win(int coins, int hammer, bool isHelpTime)
    {
        _coins = coins;
        _wonHammer = hammer;
        _isHelpTime = isHelpTime;

        if (coins > 0)
        {
            ScoreKeeper.CreditCoins(coins);
        }
    }

    /// <summary>
    /// Called by the present once it has opened.
    /// </summary>
    public void Open()
    {
        _revealed = true;
        Destroy(_present);

        if (_coins > 0)
        {
            coinsText.text = "+" + _coins;
            coinsReveal.SetActive(true);
        }

        if (_wonHammer >= 0)
        {
            _hammer = Instantiate(HammerList.Instance.hammers[_wonHammer], hammerSpot.position, hammerSpot.rotation) as GameObject;
            _hammer.transform.parent = hammerSpot;
            _hammer.GetComponent<Hammer>().SetVisibilityToUI();
            hammerReveal.SetActive(true);
            AudioManager.PlaySound(SoundFX.Choir);
        }
        else
        {
            AudioManager.PlaySound(SoundFX.CashRegister);
        }
    }

    /// <summary>
    /// Leaves to ExitState once the prize is revealed; a long gift wait brings the Reminders popup.
    /// </summary>
    public void Continue()
    {
        if (!_revealed)
        {
            return;
        }

        _revealed = false;
        AudioManager.MenuBeep();

        bool remind = _isHelpTime;
        State next = ExitState;
        ExitState = State.GameOver;

        StateMachine.LoadState(next, () =>
        {
            if (remind)
            {
                Popups.Load(PopupType.Reminders, false);
            }
        });
    }

    public override void Exit(Action callback = null)
    {
        if (_present != null)
        {
            Destroy(_present);
        }

        if (_hammer != null)
        {
            Destroy(_hammer);
        }

        Cam3D.SetCamera(false);
        base.Exit(callback);
    }

    protected override void Escape()
    {
        base.Escape();
        Continue();
    }
}
