using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter: shows ScoreKeeper.Coins and follows its changes.
/// </summary>
public class CoinIndicator : MonoBehaviour
{
    /// <summary>
    /// The counter's text; hiding its object hides the counter.
    /// </summary>
    public Text coins;

    static CoinIndicator _instance;

    void Awake()
    {
        _instance = this;
        ScoreKeeper.OnCoinsUpdated += CoinsUpdated;
    }

    void Start()
    {
        coins.text = ScoreKeeper.Coins.ToString();
    }

    void OnDestroy()
    {
        ScoreKeeper.OnCoinsUpdated -= CoinsUpdated;
    }

    void CoinsUpdated(int amount)
    {
        coins.text = amount.ToString();
        AudioManager.PlaySound(SoundFX.CoinUpdated);
    }

    public static void Display(bool show)
    {
        _instance.coins.gameObject.SetActive(show);
    }
}
