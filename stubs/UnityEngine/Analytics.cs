// Stand-in for the analytics service (UnityEngine.Analytics): each event sent is printed as
// "analytics NAME key=value ...".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("analytics " + customEventName + string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value)));
		}
	}
}
