using UnityEngine;

/// <summary>
/// Sits on an active object so CrossPromoUi can reach the scene's promotion UI while it is inactive.
/// </summary>
public class CrossPromoStaticAssigner : MonoBehaviour
{
    public CrossPromoUi promoUi;

    public CrossPromoUi Get()
    {
        return promoUi;
    }
}
