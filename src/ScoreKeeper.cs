/*
 * Score and lives live only in memory for the current round. Coins and the highscore are read from
 * and written to UserAssistant.LocalUser, so every change to them is saved. Each setter raises its
 * event afterwards with the new value, and skips it when nothing is subscribed.
 */
using LANTAVAN.Server;

/// <summary>
/// Score and lives of the current round, and the player's coins and highscore kept in the local user.
/// </summary>
public static class ScoreKeeper
{
    public static event IntUpdated OnScoreUpdated;
    public static event IntUpdated OnLivessUpdated;
    public static event IntUpdated OnCoinsUpdated;

    static int _score;
    static int _lives;

    public static int CartCoinsCollected { get; set; }

    public static int Score
    {
        get { return _score; }
        set
        {
            _score = value;

            if (OnScoreUpdated != null)
            {
                OnScoreUpdated(_score);
            }
        }
    }

    public static int Lives
    {
        get { return _lives; }
        set
        {
            _lives = value;

            if (OnLivessUpdated != null)
            {
                OnLivessUpdated(_lives);
            }
        }
    }

    public static int Highscore
    {
        get { return UserAssistant.LocalUser.highScore; }
        set
        {
            // Saves the new value and passes it on to GameService; this setter does not compare it
            // with the old highscore.
            UserAssistant.SetHighscore(value);
            GameService.UpdateHighscore(value);
        }
    }

    public static int Coins
    {
        get { return UserAssistant.LocalUser.currency; }
    }

    /// <summary>
    /// Credits coins won from prizes and carts.
    /// </summary>
    public static void CreditCoins(int amount)
    {
        // For example, 120 coins with 25 credited stores and broadcasts 145.
        SetCoins(Coins + amount);
    }

    public static void DebitCoins(int amount)
    {
        SetCoins(Coins - amount);
    }

    static void SetCoins(int coins)
    {
        // The new total is saved before listeners such as CoinIndicator hear it.
        UserAssistant.SetCurrency(coins);

        if (OnCoinsUpdated != null)
        {
            OnCoinsUpdated(coins);
        }
    }
}
