/*
 * Sets how one achievement row looks. Each of the three state methods sets the background color
 * and shows exactly one of the lock, claim or tick objects. SetMoneyText shows the reward in
 * thousands.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementStub : MonoBehaviour {

    public Text headerText, descriptionText, moneyText;
    public Image bg;
    public GameObject lockGO, tickGO, claimGO;


    void Start() {
    }

    internal void AchievementLockedUI(Color targetColor) {
        lockGO.SetActive(true);
        bg.color = targetColor;
        tickGO.SetActive(false);
        claimGO.SetActive(false);
    }

    internal void AchievementUnlockedUI(Color targetColor) {
        lockGO.SetActive(false);
        bg.color = targetColor;
        tickGO.SetActive(false);
        claimGO.SetActive(true);
    }

    internal void AchievementClaimedUI(Color targetColor) {
        lockGO.SetActive(false);
        bg.color = targetColor;
        tickGO.SetActive(true);
        claimGO.SetActive(false);
    }

    /// <summary>
    /// Divides by 1000 and appends K: 2500 shows "2.5K", 1000 shows "1K" and 500 shows "0.5K".
    /// </summary>
    internal void SetMoneyText(int mValue) {
        float mVal = ((float)mValue) / 1000.0f;
        moneyText.text = string.Format("{0}K", mVal);
    }
}
