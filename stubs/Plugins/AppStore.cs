// Stands in for the app store's billing service: nothing is bought unless a test marks a product as bought.
using System.Collections.Generic;

public static class AppStore
{
	static readonly HashSet<string> s_Purchased = new HashSet<string>();

	public static bool IsPurchased(string productId)
	{
		return s_Purchased.Contains(productId);
	}

	public static void SetPurchasedForTest(string productId)
	{
		s_Purchased.Add(productId);
	}

	public static void ClearPurchasesForTest()
	{
		s_Purchased.Clear();
	}
}
