// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms (the platform's achievement
// service): reports are recorded, printed as "achievement ID PROGRESS" and always succeed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.SocialPlatforms
{
	// Empty: only here so that the namespace exists for src/gameSystem_trophy.cs's using directive.
	public interface IAchievement { }
}

namespace UnityEngine
{
	public static class Social
	{
		// The last progress reported for each achievement id.
		public static Dictionary<string, double> reported = new Dictionary<string, double>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reported[achievementID] = progress;
			Debug.Log("achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
