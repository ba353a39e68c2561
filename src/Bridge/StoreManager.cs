/*
 * Bridges in-app purchases between the Unity UI and the Android activity on Google Play.
 * Initialize sends the configured product ids to the activity. Buy asks the activity to start a
 * purchase, while Restore only puts the UI into a waiting state. Results come back as strings
 * through OnTransactionUpdated, and prices through OnPriceLocaleUpdated; both update the shared
 * product list, mask overlay and status text. The purchasing flag and the stored IAPResponse link
 * each request to its later callback, so only one purchase or restore can be pending at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using TeltaNix.Bridge;
using TeltaNix.Utils;
using TeltaNix.Localization;

namespace TeltaNix.Bridge
{
	public class StoreManager : Singleton<StoreManager>
	{
		public Button maskButton;
		public Text text;
		public List<IAPProduct> iapProducts;
		private IAPResponse iapResponse;
		private bool purchasing;
		/// <summary>
		/// Status codes expected as the first '|'-separated field of a transaction message.
		/// </summary>
		private const string PURCHASE_SUCCEED = "0";
		private const string PURCHASE_FAILED = "1";
		private const string RESTORE_SUCCEED = "2";
		private const string RESTORE_FAILED = "3";
		/// <summary>
		/// Localization keys for the status text shown on the mask.
		/// </summary>
		private const string PURCHASING_KEY = "PURCHASE_IN";
		private const string PURCHASE_SUCCESS_KEY = "PURCHASE_SUCCESS";
		private const string PURCHASE_FAILED_KEY = "PURCHASE_FAILED";
		private const string RESTOSING_KEY = "RESTORE_IN";
		private const string RESTOSE_SUCCESS_KEY = "RESTORE_SUCCESS";
		private const string RESTOSE_FAILED_KEY = "RESTORE_FAILED";
		public void Initialize()
		{
			if (iapProducts != null)
			{
				string productIds = string.Empty;
				foreach (IAPProduct product in iapProducts)
				{
					// Each id is followed by '|', so ids a and b give "a|b|", including the
					// trailing separator.
					productIds += product.productId + "|";
				}
				// Only an empty list skips the native call, because any product adds at least a
				// '|'.
				if (!productIds.Equals(string.Empty))
				{
					InitializeProducts(productIds);
				}
			}
		}
		
		private void InitializeProducts(string products)
		{
			// The native call is made only when GameServicesManager exists and reports Google
			// Play.
			if (GameServicesManager.instance != null && GameServicesManager.instance.IsGooglePlay())
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				if (jc != null)
				{
					AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity");
					if (context != null)
					{
						context.Call("initProducts", products);
					}
				}
			}
		}
		
		public IAPProduct GetProduct(string key)
		{
			// Linear search that returns the first product whose id matches exactly, or null. It
			// needs iapProducts to be non-null.
			foreach (IAPProduct product in iapProducts)
			{
				if (product.productId.Equals(key))
				{
					return product;
				}
			}
			return null;
		}
		
		public void Buy(IAPResponse iapResponse = null)
		{
			// Uses the first configured product, so iapProducts must hold at least one entry.
			Buy(iapProducts[0].productId, iapResponse);
		}
		
		public void Buy(string key, IAPResponse iapResponse = null)
		{
			// A missing GameServicesManager does not block the purchase. Only one that reports a
			// platform other than Google Play does.
			if (GameServicesManager.instance != null && !GameServicesManager.instance.IsGooglePlay())
			{
				GameServicesManager.instance.ShowServiceUnavailable();
				return;
			}
			if (purchasing)
			{
				return;
			}
			IAPProduct iap = GetProduct(key);
			if (iap == null)
			{
				return;
			}
			// The mask covers the UI and stays non-interactable until a result arrives.
			maskButton.gameObject.SetActive(true);
			maskButton.interactable = false;
			bool result = false;
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if (jc != null)
			{
				AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity");
				if (context != null)
				{
					result = context.Call<bool>("buy", iap.productId);
				}
			}
			// The pending state and callback are kept only when the activity accepted the request.
			// Otherwise the mask becomes tappable again at once.
			if (result)
			{
				text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASING_KEY);
				purchasing = true;
				this.iapResponse = iapResponse;
			}
			else
			{
				text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASE_FAILED_KEY);
				maskButton.interactable = true;
			}
		}
		
		public void Restore(IAPResponse iapResponse = null)
		{
			if (purchasing)
			{
				return;
			}
			// No native call is made here. The result is expected to arrive through
			// OnTransactionUpdated with code 2 or 3.
			purchasing = true;
			this.iapResponse = iapResponse;
			maskButton.gameObject.SetActive(true);
			maskButton.interactable = false;
			text.text = LocalizationManager.instance.GetLocalizedValue(RESTOSING_KEY);
		}
		
		public void OnTransactionUpdated(string message)
		{
			// Messages look like code|field. For example, "0|gem" shows the purchase success text
			// and calls OnIAPResponse("gem", true). Messages with fewer than two fields are
			// ignored and leave purchasing set.
			string[] data = message.Split('|');
			if (data == null || data.Length < 2)
			{				
				return;
			}	
			purchasing = false;
			if (data[0].CompareTo(PURCHASE_SUCCEED) == 0)
			{
				text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASE_SUCCESS_KEY);
				if (iapResponse != null)
				{
					iapResponse.OnIAPResponse(data[1], true);
				}
			}
			else if(data[0].CompareTo(PURCHASE_FAILED) == 0)
			{
				text.text = LocalizationManager.instance.GetLocalizedValue(PURCHASE_FAILED_KEY);

				if (iapResponse != null)
				{
					iapResponse.OnIAPResponse(data[1], false);
				}
			}
			else if (data[0].CompareTo(RESTORE_SUCCEED) == 0)
			{
				text.text = LocalizationManager.instance.GetLocalizedValue(RESTOSE_SUCCESS_KEY);
				if (iapResponse != null)
				{
					iapResponse.OnIAPResponse(data[1], true);
				}
			}
			else if (data[0].CompareTo(RESTORE_FAILED) == 0)
			{
				text.text = LocalizationManager.instance.GetLocalizedValue(RESTOSE_FAILED_KEY);
				if (iapResponse != null)
				{
					iapResponse.OnIAPResponse(data[1], false);
				}
			}
			// An unknown code still clears purchasing and re-enables the mask, but leaves the text
			// unchanged.
			maskButton.interactable = true;
		}
		
		public void OnPriceLocaleUpdated(string message)
		{
			// A message is a product id and a price separated by a tab. Only the first matching
			// product gets the price, and unknown ids are ignored.
			string[] data = message.Split('\t');
			if (data == null || data.Length < 2)
			{				
				return;
			}	
			foreach (IAPProduct product in iapProducts)
			{
				if (product.productId.Equals(data[0]))
				{
					product.price = data[1];
					break;
				}
			}
		}
		
		/// <summary>
		/// The review and store helpers below do nothing here, and CanRequestReview always reports
		/// false.
		/// </summary>
		public bool CanRequestReview()
		{
			return false;
		}
		
		public void RequestReview()
		{
		}
		
		public void PasteBoard(string text)
		{
		}
		
		public void PreloadAppStore(string id)
		{
		}
		
		public void OpenAppStore()
		{
		}
	}
}
