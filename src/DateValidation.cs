/*
 * Quits the application in Start once today's date is later than the configured expiry date.
 */
using UnityEngine;
using System;

public class DateValidation : MonoBehaviour {
	public int expireDay;
	public int expireMonth;
	public int expireYear;

	void Start () {
		DateTime endDate = new DateTime(expireYear, expireMonth, expireDay);
		DateTime today = DateTime.Today;
		if(today > endDate){
			Application.Quit();
		}
	}
}
