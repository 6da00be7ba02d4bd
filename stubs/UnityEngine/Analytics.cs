// Stand-in for the analytics service (UnityEngine.Analytics): each event sent is recorded and
// printed as "analytics NAME key=value ...".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// The events sent, in order, as printed.
		public static List<string> sent = new List<string>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string s = "analytics " + customEventName + string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value));
			sent.Add(s);
			Debug.Log(s);
		}
	}
}
