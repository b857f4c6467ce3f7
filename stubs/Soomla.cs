// Stand-in for the Soomla store plug-in (the billing service). It is not that product's code.
// The market never takes money: it answers "not paid" and credits nothing, unless a test itself
// sets Market.PaysForTests, in which case it answers "paid" and raises
// StoreEvents.OnMarketPurchase. No run, setting or environment variable turns paying on.
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
	public abstract class PurchaseType
	{
	}

	/// <summary>Bought through the device's market for real money.</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId { get; }
		public double Price { get; }

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class VirtualItem
	{
		public string Name { get; }
		public string Description { get; }
		public string ItemId { get; }

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	/// <summary>A pack that credits CurrencyAmount units of the currency CurrencyItemId.</summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount { get; }
		public string CurrencyItemId { get; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualGood
	{
	}

	public class VirtualCategory
	{
	}

	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string message) : base(message)
		{
		}
	}

	public static class StoreEvents
	{
		/// <summary>Raised when the market answers paid: the pack, a payload ("") and extra data (empty).</summary>
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
	}

	/// <summary>The catalogue loaded by SoomlaStore.Initialize.</summary>
	public static class StoreInfo
	{
		public static List<VirtualCurrencyPack> CurrencyPacks { get; internal set; } = new List<VirtualCurrencyPack>();
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets storeAssets)
		{
			if (storeAssets == null)
				throw new ArgumentNullException(nameof(storeAssets));
			StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(storeAssets.GetCurrencyPacks() ?? new VirtualCurrencyPack[0]);
			UnityEngine.Engine.Print("store: initialized with " + StoreInfo.CurrencyPacks.Count + " packs");
		}
	}

	/// <summary>The device's billing market as this stand-in models it.</summary>
	public static class Market
	{
		/// <summary>
		/// STAND-IN ONLY: false (unpaid) unless a test sets it. Only a test's own code may set
		/// this; nothing in the game, its settings or its environment does.
		/// </summary>
		public static bool PaysForTests;

		internal static void Purchase(PurchasableVirtualItem item, PurchaseWithMarket purchase)
		{
			UnityEngine.Engine.Print("store: market asked for " + purchase.ProductId + " (" + purchase.Price.ToString(CultureInfo.InvariantCulture) + ")");
			if (!PaysForTests)
			{
				UnityEngine.Engine.Print("store: market answered: not paid");
				return;
			}
			UnityEngine.Engine.Print("store: market answered: paid");
			StoreEvents.OnMarketPurchase?.Invoke(item, string.Empty, new Dictionary<string, string>());
		}
	}

	public static class StoreInventory
	{
		/// <summary>Buys the pack with this item id (not the market product id) through the market.</summary>
		public static void BuyItem(string itemId)
		{
			VirtualCurrencyPack pack = StoreInfo.CurrencyPacks.Find(p => p.ItemId == itemId);
			if (pack == null)
				throw new VirtualItemNotFoundException("Virtual item was not found when trying to buy it. itemId: " + itemId);
			if (!(pack.PurchaseType is PurchaseWithMarket purchase))
				throw new NotSupportedException("Only market purchases exist in this stand-in. itemId: " + itemId);
			Market.Purchase(pack, purchase);
		}
	}
}
