/*
 * Store screen state that drives HammerSelect. Enter opens the carousel and records the entry
 * time. Exit reports the time spent, drops whichever button is raised and passes onExit to
 * HammerSelect.ExitStore, which calls it after the hammers are raised. buyShowing tracks whether
 * the buy or play button is up, and LockExit, set by HammerSelect while sliding, blocks back
 * navigation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using BitAnalytics;
using LANTAVAN.Server;

public class HammerStore : UIState
{
    DateTime _entryTime;

    public Animator playBtn;
    public Animator buyButton;
    bool buyShowing;

    public Text placementTxt;
    public Animator placementAnim;

    public Text price;

    public Text removeAdTxt;

    public override State State
    {
        get
        {
            return global::State.Store;
        }
    }

    /// <summary>
    /// Destination for back navigation. MainMenu sets it to Home, and Play treats GameOver
    /// specially.
    /// </summary>
    public State exitState = global::State.Home;

    public bool LockExit { get; set; }
    /// <summary>
    /// When set, exits go through the GameService popup instead of loading the state directly.
    /// </summary>
    public bool ShowExitPopup { get; set; }

    public override void Enter(Action callback = null)
    {
        HammerSelect.Instance.OpenStore();
        CoinIndicator.Display(false);

        _entryTime = DateTime.UtcNow;

        removeAdTxt.gameObject.SetActive(UserAssistant.LocalUser.showAds);

        ShowExitPopup = false;

        base.Enter(callback);
    }

    public override void Exit(Action callback = null)
    {
        SendAnalytic();

        if (buyShowing)
        {
            buyButton.SetTrigger("Drop");
        }
        else
        {
            playBtn.SetTrigger("Drop");
        }

        HammerSelect.Instance.ExitStore(onExit);
        // onExit is set only by the back-button Exit, so clearing it stops a later exit through
        // Play from scrolling the map.
        onExit = null;

        CoinIndicator.Display(true);

        base.Exit(callback);
    }

    public void RemoveAdText()
    {
        removeAdTxt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Back-button exit, ignored while LockExit is set. It queues a map scroll that the Exit
    /// override hands to HammerSelect.
    /// </summary>
    public void Exit()
    {
        Debug.Log("lockSxit: " + LockExit);
        if (LockExit)
        {
            return;
        }

        Analytics.Event("Exited Store Going Back");

        onExit = () => { Map.Scroll(false); };

        if (ShowExitPopup)
        {
            Popups.LoadInbetween(PopupType.GameService, exitState);
        }
        else
        {
            StateMachine.LoadState(this.exitState);
        }
    }

    void OnEnable()
    {
        playBtn.SetTrigger("Rise");
    }

    /// <summary>
    /// Triggers fire only when visibility changes. For example, swiping between two unowned hammers
    /// leaves Buy raised without replaying its animation.
    /// </summary>
    public void SetBuyButton(bool show)
    {
        if (show && !buyShowing)
        {
            buyButton.SetTrigger("Rise");
            playBtn.SetTrigger("Drop");
        }
        else if (!show && buyShowing)
        {
            buyButton.SetTrigger("Drop");
            playBtn.SetTrigger("Rise");
        }

        buyShowing = show;
    }

    public void HideBuy()
    {
        buyShowing = false;
        buyButton.SetTrigger("Drop");
    }

    /// <summary>
    /// Does nothing while Buy is raised, so the two buttons never rise together.
    /// </summary>
    public void ShowPlay()
    {
        if (buyShowing)
        {
            return;
        }

        buyShowing = false;
        playBtn.SetTrigger("Rise");
    }

    public void ShowBuy()
    {
        buyShowing = true;
        buyButton.SetTrigger("Rise");
    }

    Action onExit;

    /// <summary>
    /// Coming from GameOver, it commits the chosen hammer and resets the game into InGame.
    /// Otherwise it simply loads InGame. Either path may go through the GameService popup first.
    /// </summary>
    public void Play()
    {
        Analytics.Event("Exited Store Continuing On");
        AudioManager.MenuBeep();

        if (this.exitState == global::State.GameOver)
        {
            HammerSelect.Instance.SetHammer();

            if (ShowExitPopup)
            {
                Popups.LoadWithAction(PopupType.GameService, () => { StateMachine.ResetGame(State.InGame); });
            }
            else
            {
                StateMachine.ResetGame(State.InGame);
            }
        }
        else
        {
            if (ShowExitPopup)
            {
                Popups.LoadInbetween(PopupType.GameService, State.InGame);
            }
            else
            {
                StateMachine.LoadState(State.InGame);
            }
        }
    }

    void SendAnalytic()
    {
        Analytics.Event("Time Spent In Store", (float)(DateTime.UtcNow - _entryTime).TotalSeconds);
    }

    protected override void Escape()
    {
        base.Escape();
        Exit();
    }

    /// <summary>
    /// Shows the localized price when Purchasing knows the product id, otherwise "-". The position
    /// is shown 1-based, so hammer 4 of 10 reads "5/10", and placementAnim runs only on the last
    /// hammer.
    /// </summary>
    public void SetPlace(int focusedHammer)
    {
        int amount = HammerList.Instance.hammers.Length;

        string productId = HammerList.Instance.GetProductId(focusedHammer);

        if (Purchasing.productRegister.ContainsKey(productId))
        {
            price.text = Purchasing.productRegister[productId].localizedPriceString;
        }
        else
        {
            price.text = "-";
        }

        focusedHammer = focusedHammer + 1;

        placementTxt.text = string.Format("{0}/{1}", focusedHammer, amount);

        if (focusedHammer == amount && !placementAnim.enabled)
        {
            placementAnim.enabled = true;
        }
        else if (focusedHammer != amount && placementAnim.enabled)
        {
            placementAnim.enabled = false;
        }
    }
}
