// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms (the platform's achievement
// service): reports are recorded, printed as "achievement ID PROGRESS" and always succeed.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		void ReportProgress(Action<bool> callback);
	}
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

		public static IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public void ReportProgress(Action<bool> callback)
			{
				Social.ReportProgress(id, percentCompleted, callback);
			}
		}
	}
}
