/*
 * Fills one leaderboard row's rank, name and score from numbers or preformatted strings, and shows
 * an up or down arrow with the size of a rank change.
 */
using UnityEngine;
using UnityEngine.UI;


public class LBEntryStub : MonoBehaviour {
    public Text playerRank;
    public Text playerName;
    public Text playerScore;

    public Text upArrowRank;
    public Text downArrowRank;

	// Use this for initialization
	void Start () {
		
	}

    public void UpdateValue(int pRank, string pName, float pScore)
    {
        playerRank.text = pRank.ToString();
        playerName.text = pName;
        playerScore.text = pScore.ToString();
    }
    public void UpdateString(string pRank, string pName, string pScore)
    {
        playerRank.text = pRank;
        playerName.text = pName;
        playerScore.text = pScore;
    }
    public void UpdateRanks(int rank)
    {
        string upRank = "" + rank;
        // Negating gives the down arrow a positive figure, so a change of -3 displays as 3.
        string downRank = "" + (rank * -1);

        bool posRank = rank > 0;
        bool negRank = rank < 0;

        // A zero change activates neither arrow, and neither branch hides the other arrow, so
        // ResetUpdateRanks clears arrows left from an earlier value.
        if(posRank)
        {
            upArrowRank.text = upRank;
            upArrowRank.transform.parent.gameObject.SetActive(posRank);
        }

        if (negRank)
        {
            downArrowRank.text = downRank;
            downArrowRank.transform.parent.gameObject.SetActive(negRank);
        }
    }
    public void ResetUpdateRanks()
    {
        upArrowRank.transform.parent.gameObject.SetActive(false);
        downArrowRank.transform.parent.gameObject.SetActive(false);
    }
}
