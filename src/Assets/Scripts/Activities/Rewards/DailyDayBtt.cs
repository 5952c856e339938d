/*
 * Holds a coin Image reference assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyDayBtt : MonoBehaviour
{
	public Image coinImage;
}
