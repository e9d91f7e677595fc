/*
 * Wraps Unity Analytics behind a lazily created singleton. It sends custom events, with or without
 * a parameter dictionary, and transactions that are always reported in the JPY currency code, with
 * one overload that also passes a receipt and a signature.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Analytics;

public class AnalyticsManager
{
	protected AnalyticsManager() {}
	protected static AnalyticsManager instance    = null;
	public static AnalyticsManager Instance
	{get{if(instance==null) instance = new AnalyticsManager(); return instance;}}

	public void SendEvent( string eventName )
	{
		Analytics.CustomEvent(eventName);
	}
	public void SendEvent(string eventName, Dictionary<string, object> param)
	{
		Analytics.CustomEvent(eventName, param);
	}

	public void SendTransction(string name, decimal price)
	{
		Analytics.Transaction(name, price, "JPY");
	}
	public void SendTransction(string name, decimal price, string receipt, string signature)
	{
		Analytics.Transaction(name, price, "JPY", receipt, signature);
	}
}
