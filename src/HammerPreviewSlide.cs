/*
 * Offers three random unowned hammers to try. On enable it picks three distinct entries from the
 * unowned list and spawns their prefabs into the slot transforms as UI-visible models. When one is
 * chosen, it records that hammer as the preview hammer with three previews and restarts the game
 * in play state.
 */
using UnityEngine;
using System.Collections.Generic;
using BitAnalytics;

public class HammerPreviewSlide : MonoBehaviour {
    public Transform[] slots;
    GameObject[] _spawns;
    private List<int> _displayedHammers;

    void OnEnable() {
        var hammers = HammerList.Instance.UnownedHammers();
        _displayedHammers = new List<int>();
        HashSet<int> drawn = new HashSet<int>();
        Analytics.Event("Slides:Loan:Shown");

        // Uses rejection sampling over list positions: drawn tracks the positions already used, so
        // repeats are skipped until three different hammers are picked.
        while (_displayedHammers.Count < 3) {
            int rand = UnityEngine.Random.Range(0, hammers.Count);
            if (!drawn.Contains(rand)) {
                drawn.Add(rand);
                _displayedHammers.Add(hammers[rand]);
            }
        }
        Setup(_displayedHammers);
    }


    public void Setup(List<int> hammers) {
        // Removes the models spawned by the previous enable before replacing them.
        if (_spawns != null) {
            for (int i = 0; i < _spawns.Length; i++) {
                Destroy(_spawns[i]);
            }
        }

        _spawns = new GameObject[3];

        // Reads the first three entries of hammers, which are hammer ids indexing
        // HammerList.Instance.hammers, and needs at least three slots.
        for (int i = 0; i < _spawns.Length; i++) {
            SpawnHammer(HammerList.Instance.hammers[hammers[i]], i);
        }
    }

    void SpawnHammer(GameObject prefab, int slot) {
        Transform parent = slots[slot];
        _spawns[slot] = Instantiate(prefab, parent.transform.position, parent.transform.rotation) as GameObject;
        _spawns[slot].transform.parent = parent.transform;
        _spawns[slot].transform.localScale = new Vector3(1, 1, 1);
        SetLayer(_spawns[slot]);
    }

    void SetLayer(GameObject obj) {
        Hammer hammer = obj.GetComponent<Hammer>();
        if (hammer == null) return;
        hammer.SetVisibilityToUI();
    }

    public void Preview(int slot) {
        Achievements.UnlockAchievement(Achievements.A_TRIAL_BY_FIRE);
        Analytics.Event("Slides:Loan:Chose Hammer ", _displayedHammers[slot]);
        HammerList.PreviewHammer = _displayedHammers[slot];
        HammerList.Previews = 3;
        this.gameObject.SetActive(false);
        AudioManager.MenuBeep();
        StateMachine.ResetGame(State.InGame);
    }
}
