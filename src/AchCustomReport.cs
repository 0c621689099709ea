using System;
using UnityEngine;

[Serializable]
public class AchCustomReport : MonoBehaviour
{
	/// <summary>
	/// Reports achievement id as done.
	/// </summary>
	public void ReportAch(int id)
	{
		ReportAch(id, 100);
	}

	/// <summary>
	/// Reports achievement id at progress percent; the id's number is its achievement ID. One of
	/// the first 8 that is done is also kept in the "Achievements" array made by AchievementHolder.
	/// </summary>
	public void ReportAch(int id, int progress)
	{
		Social.ReportProgress(id.ToString(), progress, success => { });
		if (progress >= 100 && id < 8)
		{
			bool[] done = PlayerPrefsX.GetBoolArray("Achievements");
			if (done.Length < 8) Array.Resize(ref done, 8);
			done[id] = true;
			PlayerPrefsX.SetBoolArray("Achievements", done);
		}
	}
}
