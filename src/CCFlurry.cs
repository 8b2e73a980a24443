/*
 * Sends analytics events through an AnalyticsService that is fetched from the game's injection
 * binder the first time any logging method runs. Callers pass parameters as a flat, alternating
 * key/value list. Count turns that list into a dictionary, logs the event, and echoes it to the
 * Unity console as a warning. Wrapper methods build event names from the scene ID, lock state and
 * store type, and some add game duration and session number before calling Count. Timed events
 * need TimeStart and then TimeEnd with the same event name.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale.UI;
using TabTale.Analytics;
using TabTale;
using TabTale.Plugins;
using strange.extensions.injector.api;

public class CCFlurry
{
	// Members
	public AnalyticsService m_FlurryService;
	private static CCFlurry _this;

	// Construction
	public CCFlurry() { }

	// Methods
	private static CCFlurry Instance
	{
		get
		{
			if(_this == null)
			{
				_this = new CCFlurry();
				// Resolves the service through the module container's StrangeRoot, its GameRoot,
				// and that root's context cast to GameContext.
				StrangeRoot strangeRoot = GameApplication.Instance.ModuleContainer.Get<StrangeRoot>();
				GameRoot gr = strangeRoot.GameRoot;
				ICrossContextInjectionBinder cb = ((GameContext)gr.context).injectionBinder;
				_this.m_FlurryService = cb.GetInstance<AnalyticsService>();
			}
			return _this;
		}
	}

	// Log and luanch Info
	public static void CountWithLuanchInfo(string pEventName, params object[] strArray)
	{
		int len = strArray.Length;
		// An odd count means a key has no value, so the event is dropped without any message.
		if(len % 2 != 0)
		{
			return;
		}

		// Add
		List<object> arParam = new List<object>(strArray);
		// Appends two more pairs, so ("Scene_Name", "SceneA") becomes three pairs, or six entries.
		arParam.Add("Game_Duration");
		arParam.Add(CCBehavior.GameDuration);
		arParam.Add("Session_Number");
		arParam.Add(CCBehavior.SessionNumber);

		// Count
		Count(pEventName, arParam.ToArray());
	}

	// Log scene entried
	public static void CountSceneEntry(GameSceneID pSceneId)
	{
		// Properties
		string scene = GameSceneIDExtensions.GetFlurrySceneName(pSceneId);
		string stateLock = GetLockState(StoreData.Instance.IsSceneLocked(pSceneId));
		// For example, an unlocked scene named "SceneA" produces the event name
		// "SceneA_entry_unlocked".
		string key = string.Format("{0}_entry_{1}", scene, stateLock);

		List<object> dt = new List<object>();
		dt.Add("Game_Duration");
		dt.Add(CCBehavior.GameDuration);
		dt.Add("Session_Number");
		dt.Add(CCBehavior.SessionNumber);
		dt.Add("Scene_Entries_Count");
		dt.Add(CCBehavior.EntriesCount);

		// Count 
		Count(key, dt.ToArray());
	}

	// Log
	public static void Count(string pEventName, params object[] strArray)
	{
		// A null parameter array is treated as zero entries, so the event is sent with an empty
		// dictionary.
		int len = strArray == null ? 0 : strArray.Length;
		if(len % 2 != 0)
		{
			return;
		}

		// Transfer 
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		for(int i = 0; i < len; i += 2)
		{
			// Keys are stored with ToString. A repeated key makes Dictionary.Add throw before
			// LogEvent is reached.
			dicData.Add(strArray[i].ToString(), strArray[i + 1]);
		}

		// Count
		Instance.m_FlurryService.LogEvent(pEventName, dicData, false);

		// Log
		string logInfo = string.Format(" Flurry : {0} ", pEventName);
		for(int i = 0; i < len; i += 2)
		{
			logInfo += string.Format("[{0} => {1}]", strArray[i].ToString(), strArray[i + 1]);
		}
		Debug.LogWarning(logInfo);
	}

	// Time's start to 
	public static void TimeStart(string pEventName)
	{
		if(string.IsNullOrEmpty(pEventName))
		{
			return;
		}

		// Count 
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		// The true flag starts a timed event. TimeEnd closes it by calling EndLogEvent with the
		// same name.
		Instance.m_FlurryService.LogEvent(pEventName, dicData, true);

		// Log
		Debug.LogWarning("Flurry Time Start : " + pEventName);
	}

	// Time's end to 
	public static void TimeEnd(string pEventName)
	{
		if(string.IsNullOrEmpty(pEventName))
		{
			return;
		}

		// Count 
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		Instance.m_FlurryService.EndLogEvent(pEventName, dicData);

		// Log
		Debug.LogWarning("Flurry Time End : " + pEventName);
	}

	// Translate 
	public static string SceneName(GameSceneID pID)
	{
		return GameSceneIDExtensions.GetFlurrySceneName(pID);
	}

	// Flurry's helper : Get scene lock state
	public static string GetLockState(bool pLock)
	{
		return pLock ? "locked" : "unlocked";
	}

	// Flurry's helper : Scene's duration 
	public static string GetSceneDurationKey(GameSceneID pID, bool pLock)
	{
		return GetSceneDurationKey(CCFlurry.SceneName(pID), pLock);
	}

	// Flurry's helper : Scene's duration 
	public static string GetSceneDurationKey(string pSceneName, bool pLock)
	{
		if(string.IsNullOrEmpty(pSceneName))
		{
			return string.Empty;
		}

		// For example, "SceneA" with pLock true gives "SceneA_duration_locked".
		return string.Format("{0}_duration_{1}", pSceneName, GetLockState(pLock));
	}

	// Flurry's helper : Scene's state
	public static string GetSceneStateKey(GameSceneID pID, bool pLock)
	{
		return string.Format("{0}_{1}", CCFlurry.SceneName(pID), GetLockState(pLock));
	}

	// Store's purchase trigger
	private static void OnPurchase(string pVal)
	{
		if(string.IsNullOrEmpty(pVal))
		{
			return;
		}

		CountWithLuanchInfo("On_Purchase", "Scene_Name", pVal);
	}

	// Store's purchase trigger
	private static void OnPurchase(string pSceneName, string pStoreName)
	{
		if(string.IsNullOrEmpty(pSceneName) || string.IsNullOrEmpty(pStoreName))
		{
			return;
		}

		// Joins the two names into one value, so "SceneA" with the main store gives
		// "SceneA_MainStore".
		OnPurchase(pSceneName + "_" + pStoreName);
	}

	// Store's purchase trigger
	public static void OnPurchase(GameSceneID pID, CCStoreType pStore)
	{
		// Purchases in the Party scene are never reported.
		if(pID == GameSceneID.Party)
		{
			return;
		}

		OnPurchase(CCFlurry.SceneName(pID), StoreName(pStore));
	}

	// Flurry's helper : Store name
	private static string StoreName(CCStoreType pType)
	{
		// An unlisted store type keeps this empty string, which makes the two-string OnPurchase
		// return without logging.
		string strStore = string.Empty;
		switch(pType)
		{
			case CCStoreType.Main
			:
			{
				strStore = "MainStore";
				break;
			}
			case CCStoreType.ActivityMini
			:
			{
				strStore = "ActivityMinistore";
				break;
			}
			case CCStoreType.ItemMini
			:
			{
				strStore = "ItemsMinistore";
				break;
			}
		}

		return strStore;
	}

	// Ad : Rewarded video's impression 
	public static void RewardedVideosImpression(string pValName)
	{
		// Sends the event "Rewarded_Videos" with a single pair: the key
		// "Video_Available_Impression" and pValName as its value.
		Count(
			"Rewarded_Videos", 
			"Video_Available_Impression", 
			pValName
			);
	}

	// Ad : Rewarded video's click 
	public static void RewardedVideosClicked(string pValName)
	{
		Count(
			"Rewarded_Videos", 
			"Video_Clicked", 
			pValName
			);
	}
}
