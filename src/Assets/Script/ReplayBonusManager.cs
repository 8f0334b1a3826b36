using System;
using UnityEngine;

/// <summary>
/// Times are stored in PlayerPrefs as the decimal text of DateTime.ToBinary, and FromBinary
/// reverses it. Convert.ToInt64 throws if the stored text is not a number.
/// </summary>
public class ReplayBonusManager {

	private static int consecutiveDays = 0;
	private static string timeToWait;

	public static void SaveTime()
	{
		DateTime time = DateTime.Now;
		string sysDateTime = time.ToBinary().ToString();
		PlayerPrefs.SetString("sysString", sysDateTime);
		PlayerPrefs.SetInt("consecutiveDays", consecutiveDays);
	}

	/// <summary>
	/// Returns either the streak count or, within 24 hours of the last save, the countdown
	/// "HH:mm:ss" until the next day opens. The first call only records the time and returns the
	/// current count.
	/// </summary>
	public static string GetTimeDifference()
	{
		if (!PlayerPrefs.HasKey("sysString"))
		{
			SaveTime();
			return consecutiveDays.ToString();
		}

		DateTime currentDate = DateTime.Now;   // Get current time

		long savedTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("sysString"));   // Get old time 

		// Convert old time from binary to DateTime variable
		DateTime savedDate = DateTime.FromBinary(savedTimeBinary);

		// subtract old time from current time to get time difference and save it as a timespan atribute
		TimeSpan difference = currentDate.Subtract(savedDate);

		if (PlayerPrefs.HasKey("consecutiveDays")) 
		{
			consecutiveDays = PlayerPrefs.GetInt("consecutiveDays");
		}

		// Days counts whole days, so 24 to under 48 hours since the last save extends the streak.
		// Longer resets it to 0.
		if (difference.Days == 1)
		{
			Debug.Log("consecutive days");
			consecutiveDays++;
			SaveTime();
            return consecutiveDays.ToString();
		}
		if (difference.Days > 1) 
		{
			Debug.Log("more days");
			consecutiveDays = 0;
			SaveTime();
            return consecutiveDays.ToString();
        }

		// Example: saved at 10:00 and now 16:30 on the same day gives "17:30:00".
		savedDate = savedDate.AddHours(24);
		difference = savedDate.Subtract(currentDate);
		string timeLeft = string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
        return timeLeft;
	}

	public static void SaveTime(string saveName)
	{
		DateTime time = System.DateTime.Now;
		string sysDateTime = time.ToBinary().ToString();
		PlayerPrefs.SetString(saveName.ToString(), sysDateTime);
	}

	/// <summary>
	/// A key that has never been saved counts as passed. This method does not store a new time, so
	/// callers use SaveTime(saveName) for that.
	/// </summary>
	public static bool HasTimePassed(string saveName, int hours)
	{
		if (!PlayerPrefs.HasKey(saveName.ToString()))
		{
			Debug.Log("first time");
			return true;
		}

		DateTime currentDate = System.DateTime.Now;   // Get current time

		long savedTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(saveName.ToString()));   // Get old time 


		// Convert old time from binary to DateTime variable
		DateTime savedDate = System.DateTime.FromBinary(savedTimeBinary);

		// subtract old time from current time to get time difference and save it as a timespan atribute
		TimeSpan difference = currentDate.Subtract(savedDate);

		if (difference.TotalHours >= hours)
		{
			return true;
		}
		else
		{
			// Remaining wait is kept in timeToWait, formatted like GetTimeDifference's countdown.
			difference = savedDate.AddHours(hours).Subtract(currentDate);
			timeToWait = string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
			return false;
		}
	}

}
