/*
 * Shows the quest card. While the quest timer runs, it shows the wait time and a disabled button.
 * Otherwise it marks the current quest acquired so progress starts counting, renders its one- or
 * two-line message (yellow when achieved) and enables the collect button only on completion.
 * Collecting pays the quest reward through the prize screen, starts the next quest timer and
 * advances QuestAssistant to a new quest.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using LANTAVAN.Server;
using BitAnalytics;

public class QuestSlide : MonoBehaviour {
    public GameObject nextQuest, singleLine, multiLine, buttonOn, buttonOff;
    public Text singleText, multiText1, multiText2, timeRemaining;
    Color yellowText = new Color(1f, 0.85f, 0.24f, 1f);
    Color normalText;

    void Awake() {
        // Saves the editor-set text color before SetMessage can turn it yellow, so all message
        // texts can be restored from it.
        normalText = singleText.color;
    }

    void OnEnable() {
        if (!QuestAssistant.QuestAvailable) {
            singleLine.SetActive(false);
            multiLine.SetActive(false);
            nextQuest.SetActive(true);

            timeRemaining.text = Formating.FormatDateTime(QuestAssistant.NextQuestTime);
            SetButtonState(false);
            Analytics.Event("Slides:Quest:QuestNotAvailable");
        } else {
            if (!QuestAssistant.CurrentQuest.Aquired) {
                QuestAssistant.CurrentQuest.Aquired = true;
            }
            nextQuest.SetActive(false);
            SetMessage(QuestAssistant.CurrentQuest.GetMessage(), QuestAssistant.CurrentQuest.IsAchieved());
            SetButtonState(QuestAssistant.CurrentQuest.IsAchieved());
            Analytics.Event("Slides:Quest:ProgressShown");
            if (QuestAssistant.CurrentQuest.IsAchieved()) {
                AudioManager.PlaySound(SoundFX.QuestComplete);
                Analytics.Event("Slides:Quest:Complete");
            }
        }
    }

    void SetMessage(List<string> message, bool isYellow) {
        // ChargeQuest and CollateralHitQuest return two lines and use the multi-line layout; the
        // other quest types use the single line.
        bool single = message.Count == 1;
        singleLine.SetActive(single);
        multiLine.SetActive(!single);
        if (single) {
            singleText.text = message[0];
            singleText.color = isYellow ? yellowText : normalText;
        } else {
            multiText1.text = message[0];
            multiText2.text = message[1];
            multiText1.color = isYellow ? yellowText : normalText;
            multiText2.color = isYellow ? yellowText : normalText;
        }
    }

    void SetButtonState(bool interactable) {
        buttonOn.SetActive(interactable);
        buttonOff.SetActive(!interactable);
    }

    public void Collect() {
        SetButtonState(false);
        StateMachine.LoadState<PrizeScreen>(State.Prize).WinCoins(Rewards.QuestAmount, CoinPrize.Quest, false);
        // Uses the same key as QuestAssistant's time entry, so QuestAvailable stays false until
        // the timeout passes.
        TimeKeeper.SaveTime("QuestTime", DateTime.UtcNow + Rewards.QuestTimeOut);
        Analytics.Event("Slides:Quest:Collected");
        QuestAssistant.SelectNextQuest();
        AudioManager.PlaySound(SoundFX.Button);
    }
}
