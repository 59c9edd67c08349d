/*
 * Presents a single hammer for purchase in one of two modes. After a preview it offers the
 * previewed hammer with the preview bonus and counts down the remaining previews; otherwise it
 * offers a random unowned hammer with the regular bonus. The chosen hammer and bonus are held in
 * anti-cheat obscured integers between OnEnable and Buy. A successful store purchase grants and
 * equips the hammer, turns off ads and hands the hammer and bonus to the prize screen for the
 * reveal.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine.UI;
using LANTAVAN.Server;
using BitAnalytics;

public class OfferSlide : MonoBehaviour {
    public GameObject hammerParent;
    GameObject spawn;
    ObscuredInt offeredHammer;
    public Text subText, bonusText, priceText;
    public Color defaultText, urgentText;
    public Animator textWobble;
    ObscuredInt bonusAmount;
    bool previewing;

    public void Buy() {
        if (previewing) {
            Analytics.Event("Slides:Loan:Purchased Hammer " + offeredHammer);
            // Previews is decremented in OnEnable, so buying on the first offer after Preview sets
            // it to 3 logs 3 - 2 = 1.
            Analytics.Event("Slides:Loan:Purchased Hammer on " + (3 - HammerList.Previews));
        } else {
            Analytics.Event("Slides:Offer:Purchased Hammer " + offeredHammer);
        }

        AudioManager.PlaySound(SoundFX.Button);
        Purchasing.Purchase(HammerList.Instance.GetProductId(offeredHammer), (succeeded) => {
            if (succeeded) {
                Achievements.UnlockAchievement(Achievements.A_HAMMER_TIME);
                UserAssistant.AddHammer(offeredHammer, null);
                HammerList.Index = offeredHammer;
                UserAssistant.DisableAds(null);
                // Turns off automatic ads locally in addition to the DisableAds call on the user.
                Ads.AdVendor.UseAutoAds = false;
                StateMachine.LoadState<PrizeScreen>(State.Prize).HammerReveal(offeredHammer, bonusAmount);
            }
        }, previewing ? "Preview-Offer" : "Offer");
    }

    void OnEnable() {
        if (HammerList.PreviewingHammer) {
            
            Setup(HammerList.Instance.hammers[HammerList.PreviewHammer]);
            bonusAmount = Constants.BONUS_COINS_WITH_PREVIEW;
            offeredHammer = HammerList.PreviewHammer;
            // Previews is checked before the decrement below. A value of 1 means this is the last
            // offer, shown in urgent colors with shaking text.
            SetText(HammerList.Previews == 1, bonusAmount);
            previewing = true;
            HammerList.Previews--;
            Analytics.Event("Slides:Loan:Offer Shown");
        } else {
            List<int> unowned = HammerList.Instance.UnownedHammers();
            bonusAmount = Constants.BONUS_COINS_WITH_OFFER;
            offeredHammer = unowned[UnityEngine.Random.Range(0, unowned.Count)];
            Setup(HammerList.Instance.hammers[offeredHammer]);
            SetText(false, bonusAmount);
            previewing = false;
            Analytics.Event("Slides:Offer:Shown");
        }

        string productId = HammerList.Instance.GetProductId(offeredHammer);
        // Shows a dash when the product id is absent from the purchasing register.
        if (Purchasing.productRegister.ContainsKey(productId)) {
            priceText.text = Purchasing.productRegister[productId].localizedPriceString;
        } else {
            priceText.text = "-";
        }
    }

    void SetText(bool lastOffer, int bonus) {
        if (lastOffer) {
            subText.text = "LAST CHANCE TO RECIEVE";
            bonusText.text = bonus.ToString();
            bonusText.color = urgentText;
            subText.color = urgentText;
            textWobble.SetBool("Shake", true);
        } else {
            subText.text = "BUY NOW TO RECIEVE";
            bonusText.text = bonus.ToString();
            subText.color = defaultText;
            bonusText.color = defaultText;
            textWobble.SetBool("Shake", false);
        }
    }

    public void Setup(GameObject prefab) {
        // Destroys the previous model so repeated enables leave only one hammer under
        // hammerParent.
        if (spawn != null) Destroy(spawn);
        spawn = Instantiate(prefab, hammerParent.transform.position, hammerParent.transform.rotation) as GameObject;
        spawn.transform.parent = hammerParent.transform;
        spawn.transform.localScale = new Vector3(1, 1, 1);
        SetLayer(spawn);
    }

    void SetLayer(GameObject obj) {
        Hammer hammer = obj.GetComponent<Hammer>();
        if (hammer == null) return;
        hammer.SetVisibilityToUI();
    }
}
