// Stand-in for Prime31's GoogleIAB (Google Play billing), outside code: no store is reached. Every
// purchase is answered unpaid, and nothing is granted.
using UnityEngine;

namespace Prime31
{
	public class GoogleIAB
	{
		public static void purchaseProduct(string sku)
		{
			Debug.Log("GoogleIAB: purchase of " + sku + " refused, unpaid");
		}
	}
}
