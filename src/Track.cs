using System.Collections.Generic;

/// <summary>
/// Marketing tracking of a few moments (a purchase, a store review, a banner push, a
/// collaboration entry from a web page), sent as events through AnalyticsManager.
/// </summary>
public static class Track
{
	public static void Payment(int amount, string currency)
	{
		AnalyticsManager.Instance.SendEvent("track_payment", new Dictionary<string, object> {
			{"amount", amount}, {"currency", currency}
		});
	}

	public static void StoreReview()
	{
		AnalyticsManager.Instance.SendEvent("track_store_review");
	}

	public static void BannerPush(string method)
	{
		AnalyticsManager.Instance.SendEvent("track_banner_push", new Dictionary<string, object> {
			{"method", method}
		});
	}

	public static void CollaboEntry(string value1, string value2, string value3)
	{
		AnalyticsManager.Instance.SendEvent("track_collabo_entry", new Dictionary<string, object> {
			{"value1", value1}, {"value2", value2}, {"value3", value3}
		});
	}
}
