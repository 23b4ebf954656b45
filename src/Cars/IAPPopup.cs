/*
 * Runs purchase and restore requests through Billing, each optionally behind the parental gate,
 * and shows a connection alert instead when no internet is available. A successful purchase marks
 * the user as purchased in UserPreferences, reports the item last touched through Lock, and hides
 * the popup. On enable, it activates one of two objects depending on how many free car keys exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cars
{
	public class IAPPopup : BasePopup
	{
		public BasePopup connectionAlertPopup;
		public ProcessingScreen processingScreen;
		public GameObject sevenObject;
		public GameObject nineObject;

		public static IAPPopup instance;

		void Awake()
		{
			instance = this;
		}

		public void RestorePurchases(bool showParentalGate)
		{
			if (!Misc.InternetAvailable())
			{
				connectionAlertPopup.Show();
				return;
			}

			Action restorePurchaseAction = () =>
			{
				processingScreen.Show();

				Billing.instance.RestorePurchases((result) =>
				{   
					Hide();

		   			// The restore callback closes both this popup and the processing screen,
		   			// whatever the result.
		   			processingScreen.Hide(0.25f, 0);
				}); 
			};

			if (showParentalGate)
			{
				parentalGatePopup.Show(() =>
				{
					restorePurchaseAction();
				}, onClose);
			}
			else
			{
				restorePurchaseAction();
			}
		}

		public void Purchase(bool showParentalGate)
		{
			if (!Misc.InternetAvailable())
			{
				connectionAlertPopup.Show();
				return;
			}

			Action purchaseAction = () =>
			{
				Billing.instance.PurchaseAll(() => {
					NDebug.Log("inapp: SUCCESS");
					BookStore.UserPreferences.instance.isBuyingUser = true;
					BookStore.UserPreferences.instance.isPurchased  = true;

		            AnalyticsManager.instance.SendEvent("inapp/purhased", new Dictionary<string, object>()
		                {
		                { "lockObjectName", BookStore.UserPreferences.instance.lastTouchedIAP },
		            });

					Hide();
				}, () => {
					NDebug.Log("inapp: FAILED");
				}, () => {
					NDebug.Log("inapp: CANCELED");
				});
			};

			if (showParentalGate)
			{
				parentalGatePopup.Show(() =>
				{
					purchaseAction();
				}, onClose);
			}
			else
			{
				purchaseAction();
			}
		}

		private void UpdateBuyingItemsAmount()
		{
			// Exactly two free keys activates nineObject; any other count activates sevenObject.
			if (BookStore.UserPreferences.instance.freeCarsKeys.Length == 2)
			{
				nineObject.SetActive(true);
			}
			else
			{
				sevenObject.SetActive(true);
			}
		}

		void OnEnable()
		{
			UpdateBuyingItemsAmount();
		}
	}
}
