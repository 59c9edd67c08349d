/*
 * Scene registry of hammer prefabs, indexed by array position, with a map from product id to index
 * for purchase restores. Index yields the preview hammer while Previews is positive and otherwise
 * the equipped hammer from UserAssistant. Setting Index ends any preview, saves the equipped
 * hammer and raises OnHammerUpdated, which HammerLogic uses to spawn the matching prefab.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LANTAVAN.Server;
using UnityEngine;

public class HammerList : MonoBehaviour 
{
	public GameObject[] hammers;
    public static bool WonHammer;

    /// <summary>
    /// Maps product id to index in hammers; filled in Awake.
    /// </summary>
    private Dictionary<string, int> _hammerRegister = new Dictionary<string, int>();

    public static int Index
    {
        get 
        {
            // The stored equipped value is used directly as an index into hammers by GetHammer and
            // HammerLogic.
            return Previews > 0 ? PreviewHammer : (int)UserAssistant.LocalUser.equippedHammer; 
        }
        set
        {
            if (Previews > 0)
            {
                // Setting any value ends the preview, so the set hammer becomes the one shown.
                Previews = 0;
            }

            UserAssistant.SetEquippedHammer(value);

            if(OnHammerUpdated != null) { OnHammerUpdated(); }
        }
    }

    public static event Notification OnHammerUpdated;
	/// <summary>
	/// Holds the last HammerList to run Awake; HammerLogic reads prefabs through it.
	/// </summary>
	public static HammerList Instance = null;

    public static int PreviewHammer { get; set; }

    public static int Previews { get; set; }

    public static bool PreviewingHammer { get { return Previews > 0; } }

    void Awake()
    {
        Instance = this;
        WonHammer = false;

        for (int i = 0; i < hammers.Length; i++)
        {
            Hammer h = hammers[i].GetComponent<Hammer>();
            // The loop stops at the first entry without a Hammer, leaving later product ids
            // unregistered.
            if (h == null) { return; }

            Debug.Log("Cached hammer: " + h.productId);
            // Dictionary.Add throws on a duplicate key, so product ids must be unique.
            _hammerRegister.Add(h.productId, i);
        }
    }

    void Start()
    {
        RefreshHammer();

        // Billing reported owned products at its start-up, before this scene: ask once per launch.
        if (Map.FirstLoad)
        {
            Purchasing.Restore();
        }
    }

    public void RefreshHammer()
    {
        if (OnHammerUpdated != null)
        {
            OnHammerUpdated();
        }
    }

    public GameObject GetHammer()
    {
        return hammers[Index];
    }

    /// <summary>
    /// Gets all the indexes of the hammers that are not owned.
    /// </summary>
    /// <returns></returns>
    public List<int> UnownedHammers()
    {
        List<int> unowned = new List<int>();

        for (int i = 0; i < hammers.Length; i++)
        {
            // Ownership is stored as indexes, so reordering hammers changes which prefabs count as
            // owned.
            if (!UserAssistant.LocalUser.hammersOwned.Contains(i))
            {
                unowned.Add(i);
            }
        }

        return unowned;
    }

    public string GetProductId(int index)
    {
        return hammers[index].GetComponent<Hammer>().productId;
    }

    public void RestoreProduct(string id)
    {
        Debug.Log("Trying to restore" + id);

        // A restore that arrives before user data loads, or for an unknown id, is silently
        // dropped.
        if (UserAssistant.LocalUser == null || UserAssistant.LocalUser.hammersOwned == null) { return; }
        if (!_hammerRegister.ContainsKey(id)) { return; }

        UserAssistant.AddHammer(_hammerRegister[id]);
        
        BitAnalytics.Analytics.Event("Purchasing:Restored hammer:" + id);
    }
}
