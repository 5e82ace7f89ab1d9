/*
 * Converts US dollar pack prices into the player's Facebook currency. Initialize does nothing
 * unless the Facebook SDK is initialized and the user is logged in; otherwise it reads the
 * PackPrices text resource as a JSON array of packs. A non-empty array triggers a Graph API
 * request for the user's currency, and the reply feeds SetPrice, which fills priceTexts index for
 * index with packPrices. GetPriceByName looks up a pack's text and returns "?" until that chain
 * has finished.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Facebook.Unity;


	public class SMPFacebookExchangeCurrency : MonoBehaviour
	{
		public string[] priceTexts;
		private SMPResponePackPrice[] packPrices;
		private float[] prices;
		
		public void Initialize()
		{
			if (FB.IsInitialized && FB.IsLoggedIn) {
				OnCompletePriceParsing(Resources.Load<TextAsset>("PackPrices").text);
			}
		}

		private void OnCompletePriceParsing(string result)
		{
			// Parse errors are only logged, and no currency request is made.
			if (result != string.Empty) {
				try{
					packPrices = JsonConvert.DeserializeObject <SMPResponePackPrice[]>(result);
					if(packPrices != null && packPrices.Length > 0)
					{
						PerformUserOfferCurrency ();
					}
				}
				catch(Exception e)
				{
					Debug.Log(e.ToString());
				}
			}
		}
		
		private void PerformUserOfferCurrency()
		{
			FB.API("me?fields=currency&amp", HttpMethod.GET, OnPerformComplete);
		}
		
		private void OnPerformComplete(IGraphResult result)
		{
			if (result.RawResult != string.Empty) {
				try {
					ResponeCurrency currency = JsonConvert.DeserializeObject <ResponeCurrency>(result.RawResult);
					if(currency != null)
					{
						SetPrice (currency.currency);
					}
				}
				catch(Exception e) {
					Debug.Log (e.ToString());
				}
			}
		}
		
		private void SetPrice(ResponeCurrencyData currencyData)
		{
			if (currencyData == null)
				return;
			
			priceTexts = new string[packPrices.Length];
			for (int i = 0; i < packPrices.Length; i++) 
			{
				// Each price is multiplied by usd_exchange_inverse and rounded to two places, then
				// the currency code is appended: 1.99 with an inverse of 3 gives 5.97, shown as
				// 5.97 followed by the code.
				float price = (float)Math.Round(packPrices [i].price_us * currencyData.usd_exchange_inverse, 2);
				priceTexts [i] = price.ToString () + currencyData.user_currency;
			}
		}
		
		public string GetPriceByName(string packName)
		{
			// Returns "?" while the prices are not ready or priceTexts is shorter than packPrices,
			// which keeps the index in range. An unknown name also gives "?".
			if (packPrices == null || priceTexts == null || priceTexts.Length < packPrices.Length)
				return "?";
			for (int i = 0; i < packPrices.Length; i++) 
			{
				if (packPrices[i].name == packName)
					return priceTexts[i];
			}
			return "?";
		}
		
		/// <summary>
		/// Shape of the Graph API reply: the user id plus a currency object.
		/// </summary>
		[Serializable]
		private class ResponeCurrency
		{
			public string id { get; set; }
			
			public ResponeCurrencyData currency;
			
			public ResponeCurrency()
			{
				this.currency = new ResponeCurrencyData();
			}
		}
		
		/// <summary>
		/// Currency fields from the reply. SetPrice uses only usd_exchange_inverse and
		/// user_currency.
		/// </summary>
		[Serializable]
		private class ResponeCurrencyData
		{
			public int currency_offset { get; set; }
			
			public float usd_exchange { get; set; }
			
			public float usd_exchange_inverse { get; set; }
			
			public string user_currency { get; set; }
			
			public ResponeCurrencyData()
			{
			}
		}
		
		/// <summary>
		/// One entry of the PackPrices JSON, holding a pack name, its US price and a type.
		/// </summary>
		[Serializable]
		public class SMPResponePackPrice
		{
			public string name { get; set; }
			
			public float price_us { get; set; }
			
			public string type { get; set; }
		}
	}
