// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store behind it: a billing stand-in that answers unpaid. It
// initialises and lists the products it is given, but a purchase fails (PaymentDeclined) and nothing is owned. Only a
// test's own call may set StandInStore.PayForTests = true; then a purchase succeeds with a Google-Play-style receipt,
// non-consumables and subscriptions are owned and come back on initialise/restore. Nothing else sets it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		private readonly List<Product> _products;

		internal ProductCollection(List<Product> products) { _products = products; }

		public Product[] all { get { return _products.ToArray(); } }

		public Product WithID(string id) { return _products.Find(p => p.definition.id == id); }

		public Product WithStoreSpecificID(string id) { return _products.Find(p => p.definition.storeSpecificId == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IGooglePlayStoreExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return _instance; }
	}

	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				_byStore[store] = id;
		}

		internal string IdFor(string store, string fallback)
		{
			string id;
			return _byStore.TryGetValue(store, out id) ? id : fallback;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _byStore.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs == null ? id : storeIDs.IdFor(StandInStore.StoreName, id);
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, storeId, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore.Initialize(listener, builder);
		}
	}

	// The store itself (Google Play as seen from the device).
	public static class StandInStore
	{
		public const string StoreName = GooglePlay.Name;

		// The app's package name as the store knows it.
		public static string PackageName = Application.identifier;

		// Only a test sets this. While false the store answers unpaid: every purchase fails and nothing is owned.
		public static bool PayForTests = false;

		// Store console prices by store-specific id; a product without one reports price 0 and no currency.
		public static readonly Dictionary<string, KeyValuePair<decimal, string>> Prices = new Dictionary<string, KeyValuePair<decimal, string>>();

		// store-specific id -> purchase tokens issued; owned non-consumables/subscriptions by store id -> receipt.
		private static readonly Dictionary<string, List<string>> _issuedTokens = new Dictionary<string, List<string>>();
		private static readonly Dictionary<string, string> _owned = new Dictionary<string, string>();

		public static IEnumerable<string> OwnedProducts { get { return _owned.Keys; } }

		// Only a test calls this: a fresh store account, owning nothing that an earlier test bought.
		public static void ForgetPurchasesForTests()
		{
			_owned.Clear();
			_issuedTokens.Clear();
		}

		public static bool IsIssuedToken(string storeSpecificId, string token)
		{
			List<string> tokens;
			return storeSpecificId != null && token != null && _issuedTokens.TryGetValue(storeSpecificId, out tokens) && tokens.Contains(token);
		}

		internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (listener == null || builder == null)
				return;
			List<Product> products = new List<Product>();
			foreach (ProductDefinition d in builder.products)
			{
				KeyValuePair<decimal, string> price;
				bool priced = Prices.TryGetValue(d.storeSpecificId, out price);
				string iso = priced ? price.Value : "";
				products.Add(new Product(d, new ProductMetadata(priced ? price.Key + " " + iso : "", d.id, "", iso, priced ? price.Key : 0m)));
			}
			Controller controller = new Controller(listener, products);
			Services.StandInRunner.Schedule(0f, () =>
			{
				if (products.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				listener.OnInitialized(controller, controller);
				controller.DeliverOwned();
			});
		}

		private static string IssueReceipt(Product product)
		{
			string token = Guid.NewGuid().ToString("N");
			List<string> tokens;
			if (!_issuedTokens.TryGetValue(product.definition.storeSpecificId, out tokens))
				_issuedTokens[product.definition.storeSpecificId] = tokens = new List<string>();
			tokens.Add(token);
			string orderId = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20);
			long time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
			string purchaseJson = SwrveUnityMiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "orderId", orderId }, { "packageName", PackageName }, { "productId", product.definition.storeSpecificId },
				{ "purchaseTime", time }, { "purchaseState", 0 }, { "purchaseToken", token } });
			string payload = SwrveUnityMiniJSON.Json.Serialize(new Dictionary<string, object> { { "json", purchaseJson }, { "signature", "" } });
			product.transactionID = orderId;
			product.receipt = SwrveUnityMiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "Store", StoreName }, { "TransactionID", orderId }, { "Payload", payload } });
			return product.receipt;
		}

		private class Controller : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
		{
			private readonly IStoreListener _listener;
			private readonly List<Product> _products;
			private Product _pending;

			public Controller(IStoreListener listener, List<Product> products)
			{
				_listener = listener;
				_products = products;
				this.products = new ProductCollection(products);
			}

			public ProductCollection products { get; private set; }

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ? (T)(object)this : default(T);
			}

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null)
				{
					Debug.LogWarning("[Purchasing] Unable to purchase unknown product with id: " + productId);
					return;
				}
				InitiatePurchase(product);
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null)
				{
					Debug.Log("[Purchasing] Trying to purchase null Product");
					return;
				}
				if (_pending != null)
				{
					Services.StandInRunner.Schedule(0f, () => _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
					return;
				}
				if (product.definition.type != ProductType.Consumable && _owned.ContainsKey(product.definition.storeSpecificId))
				{
					Services.StandInRunner.Schedule(0f, () => _listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction));
					return;
				}
				_pending = product;
				Services.StandInRunner.Schedule(0f, () =>
				{
					_pending = null;
					if (!PayForTests)
					{
						Debug.Log("[Purchasing] Store: payment declined for " + product.definition.storeSpecificId);
						_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					string receipt = IssueReceipt(product);
					if (product.definition.type != ProductType.Consumable)
						_owned[product.definition.storeSpecificId] = receipt;
					_listener.ProcessPurchase(new PurchaseEventArgs(product));
				});
			}

			public void ConfirmPendingPurchase(Product product) { }

			public void RestoreTransactions(Action<bool> callback)
			{
				Services.StandInRunner.Schedule(0f, () =>
				{
					DeliverOwned();
					if (callback != null)
						callback(true);
				});
			}

			internal void DeliverOwned()
			{
				foreach (Product p in _products)
				{
					string receipt;
					if (_owned.TryGetValue(p.definition.storeSpecificId, out receipt))
					{
						p.receipt = receipt;
						_listener.ProcessPurchase(new PurchaseEventArgs(p));
					}
				}
			}
		}
	}
}
