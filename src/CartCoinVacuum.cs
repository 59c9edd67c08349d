using UnityEngine;

/// <summary>
/// Sits on the coin counter. A destroyed cart's coins fly along a spline to it and are credited one
/// by one as they arrive.
/// </summary>
public class CartCoinVacuum : MonoBehaviour
{
    const float TravelTime = 0.8f;
    const float Stagger = 0.06f;

    /// <summary>
    /// One flying coin.
    /// </summary>
    public GameObject coin;

    static CartCoinVacuum _instance;

    void Awake()
    {
        _instance = this;
    }

    public static void Spawn(int amount, Vector3 from)
    {
        _instance.SpawnCoins(amount, from);
    }

    void SpawnCoins(int amount, Vector3 from)
    {
        Vector3 to = transform.position;
        BezierSpline path = new GameObject("CoinPath").AddComponent<BezierSpline>();
        path.points = new[] { from, from + new Vector3(0, 3, 0), to + new Vector3(0, -2, 0), to };

        int arrived = 0;
        for (int i = 0; i < amount; i++)
        {
            GameObject flying = Instantiate(coin, from, coin.transform.rotation) as GameObject;
            flying.SetActive(true);
            flying.AddComponent<RunSpline>().Begin(path, TravelTime + i * Stagger, () =>
            {
                ScoreKeeper.CreditCoins(1);
                arrived++;
                if (arrived == amount)
                {
                    Destroy(path.gameObject);
                }
            });
        }
    }
}
