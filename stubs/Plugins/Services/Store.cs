// Stand-in for the app store's billing service. Prices come from the store's catalogue in DeviceSettings
// ("store": { productId: price }). A purchase always answers unpaid: only a test's own call to
// MarkNextPurchasePaid lets the next one through.
using System;
using UnityEngine;

public static class Store
{
	static bool sPayNext;

	public static string GetPrice(string productId)
	{
		var catalogue = DeviceSettings.Get("store");
		var price = catalogue == null ? null : catalogue[productId];
		return price == null ? string.Empty : (string)price;
	}

	public static void Purchase(string productId, Action<bool> onResult)
	{
		bool paid = sPayNext;
		sPayNext = false;
		Debug.Log("[Store] purchase " + productId + ": " + (paid ? "paid" : "not paid"));
		onResult(paid);
	}

	public static void MarkNextPurchasePaid(bool paid = true)
	{
		sPayNext = paid;
	}
}
