// Stand-in for the app store's billing service (buying Alchemy Stones, restoring purchases). No
// billing is rebuilt: each request is recorded and printed, a purchase answers unpaid (nothing is
// bought) and a restore finds nothing. Only a test's own call may set paid.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Store
	{
		// The requests made, in order, as printed.
		public static List<string> requests = new List<string>();

		// The stones a purchase gives: 0, unpaid, unless a test sets it.
		public static int paid;

		// Asks to buy product: the stones bought.
		public static int Purchase(string product)
		{
			return answer("store purchase " + product + ": " + (paid > 0 ? "paid " + paid : "unpaid, nothing bought"));
		}

		// Asks for the purchases not yet delivered: the stones they give.
		public static int Restore()
		{
			return answer("store restore: " + (paid > 0 ? "paid " + paid : "nothing to restore"));
		}

		static int answer(string s)
		{
			requests.Add(s);
			Debug.Log(s);
			return paid;
		}
	}
}
