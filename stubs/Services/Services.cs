// Stand-ins for the game's outside services, none of which is reached here: MasterAudio (plays nothing,
// keeps the mute flag), Chartboost (one blank interstitial), Unity Ads (never
// ready), Unity Analytics (prints the events) and Prime31's Google Play billing (every purchase unpaid).
using System;
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	/// <summary>The namespace some game files import; the game's other files use MasterAudio with no import, so the
	/// class stands in the global namespace.</summary>
	internal static class MasterAudioNamespace { }
}

public static class MasterAudio
{
	private static bool _mixerMuted;

	/// <summary>Plays nothing; says whether the sound would play.</summary>
	public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
	{
		return !_mixerMuted;
	}

	public static void MuteEverything() { _mixerMuted = true; }
	public static void UnmuteEverything() { _mixerMuted = false; }

	/// <summary>No playlist plays here, so there is none to mute.</summary>
	public static void MuteAllPlaylists() { }
}

namespace ChartboostSDK
{
	using UnityEngine;

	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		private static bool _autoCache;
		private static readonly HashSet<CBLocation> _cached = new HashSet<CBLocation>();

		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void setAutoCacheAds(bool autoCacheAds) { _autoCache = autoCacheAds; }
		public static void cacheInterstitial(CBLocation location) { _cached.Add(location); }
		public static bool hasInterstitial(CBLocation location) { return _cached.Contains(location); }

		/// <summary>Shows the blank interstitial, which the player closes on the next frame; auto-cache readies the next.</summary>
		public static void showInterstitial(CBLocation location)
		{
			if (!_cached.Remove(location)) return;
			Console.WriteLine("Chartboost: interstitial shown");
			if (_autoCache) _cached.Add(location);
			GameObject go = new GameObject("[Chartboost]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<InterstitialCloser>().location = location;
		}

		internal static void Close(CBLocation location)
		{
			if (didCloseInterstitial != null) didCloseInterstitial(location);
		}
	}

	/// <summary>The shown interstitial: closed in its first Update, the frame after it was shown.</summary>
	internal class InterstitialCloser : MonoBehaviour
	{
		internal CBLocation location;

		private void Update()
		{
			Destroy(gameObject);
			Chartboost.Close(location);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Supported, but with no video inventory: never ready.</summary>
	public static class Advertisement
	{
		public enum DebugLevel { NONE }

		public static DebugLevel debugLevel;
		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId, bool testMode) { }
		public static bool isReady() { return false; }

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>The namespace AdsManager imports; none of its types is used.</summary>
	internal static class UINamespace { }
}

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId) { }

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.Error.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData));
		}
	}
}

namespace P31RestKit
{
	/// <summary>The namespace some game files import; none of its types is used.</summary>
	internal static class P31RestKitNamespace { }
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null || obj is string) { Console.Error.WriteLine(obj); return; }
			foreach (object item in list) Console.Error.WriteLine(item);
		}
	}
}

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased }

	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo { }

public class IAPProduct
{
	public string productId;

	public override string ToString() { return "IAPProduct: " + productId; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;

	internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
}

/// <summary>Prime31's cross-platform billing calls, answered here without a store: nothing is ever paid.</summary>
public static class IAP
{
	/// <summary>The items the store says are owned: none. Only a test may add one.</summary>
	public static readonly List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

	public static void init(string androidPublicKey) { GoogleIABManager.RaiseBillingSupported(); }

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		List<IAPProduct> products = new List<IAPProduct>();
		foreach (string sku in androidSkus) products.Add(new IAPProduct { productId = sku });
		completionHandler(products);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		completionHandler(false, "unpaid: " + productId);
	}
}
