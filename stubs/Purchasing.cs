// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. InitiatePurchase
// fails with the player declining; only a test's own call to payNextPurchase makes the next one
// pay. The Apple extension restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IStoreExtension
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	
	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}
	
	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}
	
	public class ProductCollection
	{
		internal List<Product> _products = new List<Product>();
		
		public Product WithID(string id)
		{
			return _products.FirstOrDefault(p => p.definition.id == id);
		}
	}
	
	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}
	
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}
	
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	
	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}
	
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}
	
	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}
	
	public class ConfigurationBuilder
	{
		internal ProductCollection _products = new ProductCollection();
		
		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}
		
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			_products._products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}
	
	public static class UnityPurchasing
	{
		static bool _payNext;
		
		/// <summary>
		/// For tests only: the next purchase is paid.
		/// </summary>
		public static void payNextPurchase()
		{
			_payNext = true;
		}
		
		/// <summary>
		/// Calls OnInitialized at once, inside Initialize, with one object as both controller and
		/// extension provider. Unity IAP reports initialization later, asynchronously.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = builder._products };
			listener.OnInitialized(store, store);
		}
		
		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			
			public ProductCollection products { get; set; }
			
			public void InitiatePurchase(Product product)
			{
				if(_payNext)
				{
					_payNext = false;
					// The ProcessPurchase result is ignored, so Pending keeps nothing open. Unity
					// IAP holds a pending purchase until it is confirmed.
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
			
			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(object)this;
			}
			
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
