using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unlock timer of a car, shown by GarageManager.ManageLabels: notifyLabel shows timeString while
/// carToUnlock is on the podium, in place of labelToDeactivate. Nothing in the game runs the timer
/// yet, so it holds only these fields.
/// </summary>
public class DateTimeCalculator : MonoBehaviour
{
	public int carToUnlock;
	public Text labelToDeactivate;
	public Text notifyLabel;
	public string timeString;
}
