/*
 * Defines a Soomla store catalog of one currency and 16 packs. A behaviour initializes the store
 * with that catalog and starts purchases by item id. When the market reports a purchase, it
 * credits the pack's amount to the SpiritCurrencyScript in the scene.
 */
using System;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// Every pack pays out in "spirit_c", the item id of SPIRIT_C, and is bought through the market
/// product id given with its price.
/// </summary>
public class ShopAssets : IStoreAssets {
	public static VirtualCurrency SPIRIT_C = new VirtualCurrency(
		"Spirit",
		string.Empty,
		"spirit_c"
	);
	
	public static VirtualCurrencyPack N_12RB = new VirtualCurrencyPack(
			"Spirit Pack 30",
			"no bonus",
			"n_12rb",
			30,
			"spirit_c",
			new PurchaseWithMarket("normal_12ribu", 0.99)
	);
	
	/// <summary>
	/// A normal pack's amount is its base count plus its bonus, for example 60 + 6 = 66.
	/// </summary>
	public static VirtualCurrencyPack N_24RB = new VirtualCurrencyPack(
			"Spirit Pack 60",
			"+bonus 6 Spirits",
			"n_24rb",
			66,
			"spirit_c",
			new PurchaseWithMarket("normal_24ribu", 1.92)
	);
	
	public static VirtualCurrencyPack N_48RB = new VirtualCurrencyPack(
			"Spirit Pack 120",
			"+bonus 18 Spirits",
			"n_48rb",
			138,
			"spirit_c",
			new PurchaseWithMarket("normal_48ribu", 3.84)
	);
	
	public static VirtualCurrencyPack N_60RB = new VirtualCurrencyPack(
			"Spirit Pack 150",
			"+bonus 30 Spirits",
			"n_60rb",
			180,
			"spirit_c",
			new PurchaseWithMarket("normal_60ribu", 4.81)
	);
	
	public static VirtualCurrencyPack N_96RB = new VirtualCurrencyPack(
			"Spirit Pack 240",
			"+bonus 60 Spirits",
			"n_96rb",
			300,
			"spirit_c",
			new PurchaseWithMarket("normal_96ribu", 7.69)
	);
	
	public static VirtualCurrencyPack N_120RB = new VirtualCurrencyPack(
			"Spirit Pack 300",
			"+bonus 90 Spirits",
			"n_120rb",
			390,
			"spirit_c",
			new PurchaseWithMarket("normal_120ribu", 9.61)
	);
	
	public static VirtualCurrencyPack N_240RB = new VirtualCurrencyPack(
			"Spirit Pack 600",
			"+bonus 240 Spirits",
			"n_240rb",
			840,
			"spirit_c",
			new PurchaseWithMarket("normal_240ribu", 19.18)
	);
	
	public static VirtualCurrencyPack N_600RB = new VirtualCurrencyPack(
			"Spirit Pack 1500",
			"+bonus 750 Spirits",
			"n_600rb",
			2250,
			"spirit_c",
			new PurchaseWithMarket("normal_600ribu", 48.05)
	);
	
	/// <summary>
	/// A Ramadhan pack also adds an extra, for example 30 + 15 = 45, or 600 + 240 + 300 = 1140 in
	/// R_240RB.
	/// </summary>
	public static VirtualCurrencyPack R_12RB = new VirtualCurrencyPack(
			"Ramadhan Pack 30",
			"+extra 15 Spirits",
			"r_12rb",
			45,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_12ribu", 0.99)
	);
	
	public static VirtualCurrencyPack R_24RB = new VirtualCurrencyPack(
			"Ramadhan Pack 60",
			"+bonus 6 +extra 30 Spirits",
			"r_24rb",
			96,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_24ribu", 1.92)
	);
	
	public static VirtualCurrencyPack R_48RB = new VirtualCurrencyPack(
			"Ramadhan Pack 120",
			"+bonus 18 +extra 60 Spirits",
			"r_48rb",
			198,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_48ribu", 3.84)
	);
	
	public static VirtualCurrencyPack R_60RB = new VirtualCurrencyPack(
			"Ramadhan Pack 150",
			"+bonus 30 +extra 75 Spirits",
			"r_60rb",
			255,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_60ribu", 4.81)
	);
	
	public static VirtualCurrencyPack R_96RB = new VirtualCurrencyPack(
			"Ramadhan Pack 240",
			"+bonus 60 +extra 120 Spirits",
			"r_96rb",
			420,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_96ribu", 7.69)
	);
	
	public static VirtualCurrencyPack R_120RB = new VirtualCurrencyPack(
			"Ramadhan Pack 300",
			"+bonus 90 +extra 150 Spirits",
			"r_120rb",
			540,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_120ribu", 9.61)
	);
	
	public static VirtualCurrencyPack R_240RB = new VirtualCurrencyPack(
			"Ramadhan Pack 600",
			"+bonus 240 +extra 300 Spirits",
			"r_240rb",
			1140,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_240ribu", 19.18)
	);
	
	public static VirtualCurrencyPack R_600RB = new VirtualCurrencyPack(
			"Ramadhan Pack 1500",
			"+bonus 750 +extra 750 Spirits",
			"r_600rb",
			3000,
			"spirit_c",
			new PurchaseWithMarket("ramadhan_600ribu", 48.05)
	);
	
	public int GetVersion(){
		return 0;
	}
	
    public VirtualCurrency[] GetCurrencies(){
		return new VirtualCurrency[] {SPIRIT_C};
	}

    /// <summary>
    /// With no goods and no categories, currency packs are the only items on sale.
    /// </summary>
    public VirtualGood[] GetGoods(){
		return new VirtualGood[] {};
	}

    public VirtualCurrencyPack[] GetCurrencyPacks(){
		return new VirtualCurrencyPack[] {
			N_12RB, N_24RB, N_48RB, N_60RB, N_96RB, N_120RB, N_240RB, N_600RB,
			R_12RB, R_24RB, R_48RB, R_60RB, R_96RB, R_120RB, R_240RB, R_600RB };
	}
	
    public VirtualCategory[] GetCategories(){
		return new VirtualCategory[] {};
	}
}

public class IAPCS : MonoBehaviour {
	private void Start () {
		SoomlaStore.Initialize(new ShopAssets());
		// This subscription is removed in OnDestroy, so a destroyed object no longer receives
		// purchases.
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
	}

	private void OnDestroy () {
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
	}

	/// <summary>
	/// A paid pack credits its currency amount through the Spirit counter, which saves it.
	/// </summary>
	private void OnMarketPurchase(PurchasableVirtualItem item, string payload, System.Collections.Generic.Dictionary<string, string> extra){
		SpiritCurrencyScript spiritCurrency = (SpiritCurrencyScript)FindObjectOfType(typeof(SpiritCurrencyScript));
		// The cast matches this catalog, where every purchasable item is a pack. If no
		// SpiritCurrencyScript is in the scene, nothing is credited.
		if (spiritCurrency) spiritCurrency.SetPlus(((VirtualCurrencyPack)item).CurrencyAmount);
	}

	public void BuySpirit(string itemId){
		Debug.Log("SOOMLA/UNITY Wants to buy: " + itemId);
		try{
			// Any exception from BuyItem is logged and not rethrown, so the caller gets no sign of
			// failure.
			StoreInventory.BuyItem(itemId);
		}
		catch(Exception e){
			Debug.Log("SOOMLA/UNITY " + e.Message);
		}
	}
}
