// Stands in for the in-app billing plug-in (UnityEngine.Purchasing): a store that answers unpaid.
// Initialize hands the listener a controller with the products given; every purchase ends in
// OnPurchaseFailed, except the next purchase of a product a test's own call has marked paid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public enum ProductType { Consumable }
	public enum InitializationFailureReason { }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum PurchaseProcessingResult { Complete }

	public interface IPurchasingModule { }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class IDs : IEnumerable
	{
		private Dictionary<string, string> dictStoreID = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string strStore in stores) dictStoreID[strStore] = id;
		}

		public IEnumerator GetEnumerator() { return dictStoreID.GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal List<Product> listProduct = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		// This store is neither of the stores named in storeIDs, so each product keeps its own id.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			listProduct.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		// The stand-in store knows no prices.
		public string localizedPriceString { get { return string.Empty; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal List<Product> listProduct;
		public Product WithID(string id) { return listProduct.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public static class UnityPurchasing
	{
		private static HashSet<string> hashPaid = new HashSet<string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = new ProductCollection { listProduct = builder.listProduct } };
			listener.OnInitialized(store, store);
		}

		// For tests only: the next purchase of productId is paid.
		public static void MarkPaidForTest(string productId) { hashPaid.Add(productId); }

		private class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				if (hashPaid.Remove(product.definition.id))
				{
					product.receipt = "{\"Store\":\"none\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}

			// No store extension (Apple or other) exists here.
			public T GetExtension<T>() { return default(T); }
		}
	}
}
