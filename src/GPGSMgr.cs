/*
 * Connects the game to two sign-in and reporting backends: the Google Play Games plugin, reached
 * through Unity's Social API for sign-in, achievements, leaderboards and cloud saved games, and a
 * native Android activity, reached through AndroidJavaObject calls whose replies come back as
 * colon-separated strings in OnSDKCallback. Awake keeps one persistent instance in the static
 * field single, and any later copy destroys itself. The static flag bLogin is set by
 * LoginCallBackGPGS from either path, and most reporting methods return early, or re-run
 * InitializeGPGS, while it is false. Cloud save and load are chains of asynchronous plugin
 * callbacks that end either in the popup's success state or in OnCloudSaveFailed /
 * OnCloudLoadFailed. A purchase keeps its pending product ID in strBuyID from BuyProductID until
 * the native pay reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Unity component that lives on a GameObject kept across scene loads by Awake. Other code reaches
/// it through the static single, or through the static login members bLogin, isLogin and strUserID,
/// which need no instance.
/// </summary>
public class GPGSMgr : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake that runs and left null until then. Code that reads single before any
	/// Awake has run gets null.
	/// </summary>
	public static GPGSMgr single;

	/// <summary>
	/// Java class whose static currentActivity field supplies the object that receives every native
	/// Call in this class.
	/// </summary>
	private static readonly string CLASS_MAINACTIVITY = "com.unity3d.player.UnityPlayer";

	/// <summary>
	/// Product ID of the purchase in progress. BuyProductID sets it, and both the paySuccess and
	/// payFail replies reset it to empty. Only one purchase can be tracked at a time, because a
	/// second BuyProductID overwrites the first ID before its reply arrives.
	/// </summary>
	private string strBuyID = string.Empty;
	/// <summary>
	/// Name of the one saved-game slot used by both CloudSave and CloudLoad, so a save replaces
	/// exactly what a later load reads.
	/// </summary>
	private string strCloud = "DungeonMakerCloud";
	/// <summary>
	/// Value of Time.realtimeSinceStartup at the last successful open for saving. It starts at 0,
	/// so the first save of a session adds the whole time since startup to the stored play time.
	/// Example: a first save at 600 s adds 600 s, and a second save at 900 s adds 300 s.
	/// </summary>
	private float fPlaytimeMark = 0f;
	/// <summary>
	/// Display name taken from the third field of a native "login" reply, and null until that reply
	/// arrives. The rank and achievement calls pass it as both of their name arguments.
	/// </summary>
	private string g_userName;
	/// <summary>
	/// Cached activity object. It is static, so every instance and every static caller shares the
	/// one lookup.
	/// </summary>
	private static AndroidJavaObject mAndroidJO;

	/// <summary>
	/// Lazily fetches the current Android activity on first use and returns the same cached object
	/// on every later access.
	/// </summary>
	public static AndroidJavaObject AndroidJO
	{
		get
		{
			if (mAndroidJO == null)
			{
				AndroidJavaClass jc = new AndroidJavaClass(CLASS_MAINACTIVITY);
				// currentActivity is a static field on the Unity player class. Reading it through
				// GetStatic returns a handle on which Call invokes Java instance methods by name.
				mAndroidJO = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return mAndroidJO;
		}
	}

	/// <summary>
	/// Read-only view of strBuyID, so other classes can see which product is awaiting a native pay
	/// reply. It is empty when no purchase is pending.
	/// </summary>
	public string processBuyID
	{
		get { return strBuyID;  }
	}

	/// <summary>
	/// Enforces the single instance. The first object to wake registers itself, and any later one
	/// is removed before it can register or receive callbacks.
	/// </summary>
	private void Awake()
	{
		if (single != null)
		{
			// Destroys the whole GameObject, not just this component, so any other components on
			// the duplicate object are removed as well.
			Destroy(gameObject);
		}
		else
		{
			single = this;
			// Keeps the registered instance, and the coroutines it started, alive across scene
			// changes, so login callbacks and native replies still find it.
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Shared login flag. InitializeGPGS and LogoutGPGS clear it, and LoginCallBackGPGS sets it
	/// from the authentication result or from a native login reply. It gates achievements, rank
	/// calls and cloud saves.
	/// </summary>
	static public bool bLogin { get; set; }
	/// <summary>
	/// True once InitializeGPGS has finished its setup calls. It does not mean that authentication
	/// has completed.
	/// </summary>
	public bool bInit { get; set; }

	/// <summary>
	/// Resets both flags, builds a plugin configuration with saved games and the email scope
	/// enabled, activates the plugin and starts sign-in. Calling it again repeats the whole setup
	/// and sends another authentication request, and bLogin stays false until the new callback
	/// arrives.
	/// </summary>
	public void InitializeGPGS()
	{
		// Clearing bLogin first means every gated method treats the user as signed out until
		// LoginCallBackGPGS reports again.
		bLogin = false;
		bInit = false;
		// EnableSavedGames is what the SavedGame client calls in OpenSavedGame rely on.
		// RequestEmail is what lets getGoogleID read an email address.
		var config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.RequestEmail()
			.Build();

		// The configuration must be registered before Activate, so that the platform being
		// activated uses it.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = false;
		// Activate installs PlayGamesPlatform as Social.Active. After this, Social.localUser,
		// Social.ReportProgress and Social.ReportScore go through the plugin, and the casts to
		// PlayGamesLocalUser and PlayGamesPlatform elsewhere in this class depend on it.
		PlayGamesPlatform.Activate();

		// Authenticate only starts sign-in. LoginCallBackGPGS runs later with the result, so
		// bLogin is still false when this method returns.
		Social.localUser.Authenticate(LoginCallBackGPGS);

		// Marks that setup ran, whatever the outcome of the sign-in that is still pending.
		bInit = true;
	}

	/// <summary>
	/// Handle to the running email poll, kept so that LoginCallBackGPGS can stop an earlier poll
	/// before starting a new one.
	/// </summary>
	Coroutine crGetGoogleID;
	/// <summary>
	/// Polls once per frame until the plugin user has a non-empty email, then stores it and updates
	/// the account ID through SaveUserID. If the email stays empty, the loop runs until it is
	/// stopped or the object is destroyed.
	/// </summary>
	private IEnumerator getGoogleID()
	{
		// The cast requires Social.localUser to be the plugin's user type, which holds only after
		// InitializeGPGS has called Activate.
		while (string.IsNullOrEmpty(((PlayGamesLocalUser)Social.localUser).Email))
		{
			yield return null;
		}

		// The email becomes the Google user ID that strUserID returns while the user counts as
		// logged in.
		strGoogleUserID = ((PlayGamesLocalUser)Social.localUser).Email;
		
		UnityEngine.Debug.Log("GetGoogleID : " + strGoogleUserID);
		// SaveUserID reads strUserID, which is non-empty here because the login callback already
		// set bLogin to true before starting this poll.
		SaveUserID();
	}

	/// <summary>
	/// Parses the code string as an int and logs a fixed message for the values 0 to 3. Any other
	/// number matches no case and logs nothing. Non-numeric text makes int.Parse throw
	/// FormatException before the switch runs.
	/// </summary>
	void onLicense(string code)
	{
		switch(int.Parse(code))
		{
		case 1:
			UnityEngine.Debug.Log("get licence result  未装TapTap");
			break;
		case 0:
			UnityEngine.Debug.Log("get licence result  已经授权");
			break;
		case 2:
			UnityEngine.Debug.Log("get licence result  未授权");
			break;
		case 3:
			UnityEngine.Debug.Log("get licence result  未装TapTap");
			break;
		}
	}

	/// <summary>
	/// Native user ID parsed from the login reply, and 0 until that reply arrives. BuyProductID
	/// passes it to Pay, and CheckAchievementTapTap passes it to AddAchievement.
	/// </summary>
	private static int g_userID = 0;

	/// <summary>
	/// Asks for plugin sign-in only while the plugin reports no authenticated user. Unlike
	/// InitializeGPGS, it neither reconfigures the plugin nor resets bLogin, so InitializeGPGS must
	/// already have activated the platform.
	/// </summary>
	public void LoginGPGS()
	{
		if (!Social.localUser.authenticated)
		{
			// Goes to the same callback as InitializeGPGS, so a repeated sign-in also restarts the
			// email poll.
			Social.localUser.Authenticate(LoginCallBackGPGS);
		}
	}

	/// <summary>
	/// Email captured by getGoogleID, and empty until that poll finishes. LogoutGPGS does not clear
	/// it, which is why reads go through strUserID.
	/// </summary>
	static public string strGoogleUserID = string.Empty;

	/// <summary>
	/// Returns the stored email only while isLogin is true, so an email left over from before a
	/// sign-out is hidden as empty.
	/// </summary>
	static public string strUserID
	{
		get
		{
			if (isLogin == false)
				return string.Empty;

			return strGoogleUserID;
		}
	}

	/// <summary>
	/// One completion handler for two sources: the plugin's Authenticate callbacks and the native
	/// "login" reply, which calls it with true. On success it restarts the email poll and asks the
	/// title page to upload quests. On failure it only logs, and bLogin becomes false.
	/// </summary>
	public void LoginCallBackGPGS(bool result)
	{
		bLogin = result;
		if (result)
		{
			// Stopping the previous poll first keeps a single poll alive, so repeated logins do
			// not run SaveUserID several times.
			if( crGetGoogleID != null ) StopCoroutine(crGetGoogleID);
			// Even after a native login, the poll waits for the plugin user's email, so
			// strGoogleUserID fills only when the plugin user also has one.
			crGetGoogleID = StartCoroutine(getGoogleID());

			// process cloud quest
			if (pageTitle.obj != null)
			{
				// The title page's object is null when that page is not loaded. The upload is then
				// skipped, and nothing here retries it later.
				pageTitle.obj.CallUploadQuest();
			}

			UnityEngine.Debug.Log("Autheticate Complete!");
		}
		else
		{
			UnityEngine.Debug.Log("Autheticate Failed.");
		}
	}

	/// <summary>
	/// True if either the plugin reports an authenticated user or bLogin is set. A native login
	/// reply alone therefore makes this true even when the plugin is signed out.
	/// </summary>
	static public bool isLogin
	{
		get
		{
			return Social.localUser.authenticated || bLogin;
		}
	}

	/// <summary>
	/// Signs out only when the plugin reports an authenticated user. A login that came only from
	/// the native reply leaves bLogin untouched here.
	/// </summary>
	public void LogoutGPGS()
	{
		// The cast needs Social.Active to be PlayGamesPlatform, which InitializeGPGS sets up
		// through Activate.
		if (Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).SignOut();
			bLogin = false;
		}
	}

	/// <summary>
	/// Sends a "login" call with an empty string argument to the native activity. The "login"
	/// branch of OnSDKCallback is what parses a login reply into g_userID and g_userName.
	/// </summary>
	public void LoginDORSALIO()
	{
		AndroidJO.Call("login", string.Empty);
	}

	/// <summary>
	/// Forwards its arguments, in this order, to the native "buy" method. AndroidJavaObject.Call
	/// picks the Java method by name and by argument types, so changing a type or the order changes
	/// the signature it looks for.
	/// </summary>
	public void Pay(int userID, string productName, string productID, int price)
	{
		AndroidJO.Call("buy", userID, productName, productID, price);
	}

	/// <summary>
	/// Sends a rank entry to the native activity. While bLogin is false it starts InitializeGPGS
	/// and drops this entry: nothing is queued, so the caller must report again after login.
	/// </summary>
	public void AddRankData(int userID, int rankId, int rankValue, string rankDesc)
	{
		if (bLogin == false)
		{
			InitializeGPGS();
			return;
		}
		// g_userName fills both name arguments, and it is null if no native login reply has
		// arrived yet.
		AndroidJO.Call("addRankData", userID, g_userName, g_userName, rankId, rankValue, rankDesc);
		UnityEngine.Debug.Log("[TAPTAP Leaderboard] userID : " + userID);
	}

	/// <summary>
	/// Opens the native rank screen. It uses the same gate as AddRankData, so the first call while
	/// signed out only starts sign-in.
	/// </summary>
	public void ShowRankUI(int userID)
	{
		if (bLogin == false)
		{
			InitializeGPGS();
			return;
		}
		AndroidJO.Call("showRankUI", userID, g_userName, g_userName);
	}

	/// <summary>
	/// Sends one achievement ID and value to the native activity. While bLogin is false it starts
	/// InitializeGPGS instead, and the report is lost.
	/// </summary>
	public void AddAchievement(int userID, int achievementId, int achievementValue)
	{
		if (bLogin == false)
		{
			InitializeGPGS();
			return;
		}

		AndroidJO.Call("addAchievement", userID, g_userName, g_userName, achievementId, achievementValue);

		UnityEngine.Debug.Log("[TAPTAP AddAchievement] bLogin : " + bLogin + " / g_userName : " + g_userName);
	}

	/// <summary>
	/// Opens the native achievement screen. While bLogin is false it only starts sign-in and
	/// returns.
	/// </summary>
	public void ShowAchievementUI(int userID)
	{
		if (bLogin == false)
		{
			InitializeGPGS();
			return;
		}
		AndroidJO.Call("showAchievementUI", userID, g_userName, g_userName);
	}

	/// <summary>
	/// Sends the schedule string to the native "saveGameSchedule" method. It is gated on bLogin
	/// like the rank and achievement calls, so a call made while signed out only starts sign-in.
	/// </summary>
	public void SaveGameSchedule(int userID, string userAcount, string roleName, string schedule)
	{
		if (bLogin == false)
		{
			InitializeGPGS();
			return;
		}

		AndroidJO.Call("saveGameSchedule", userID, userAcount, roleName, schedule);
	}

	/// <summary>
	/// Requests stored schedule data with no login check, unlike SaveGameSchedule. The reply
	/// arrives through the "getGameSchedule" branch of OnSDKCallback.
	/// </summary>
	public void GetGameSchedule(int userID, string userAcount, string roleName)
	{
		AndroidJO.Call("getGameSchedule", userID, userAcount, roleName);
	}

	/// <summary>
	/// Dispatches a native reply of the form "tag:field1[:field2]". Example: "login:123:Name" sets
	/// g_userID to 123 and g_userName to "Name". Unknown tags match no branch and are only logged.
	/// Every message needs at least one field after the tag, because results[1] is read for all
	/// tags at the end.
	/// </summary>
	public void OnSDKCallback(string result)
	{
		// Splits on every ':', so a field that itself contains a colon is cut into extra elements.
		// Base64 text has no colon, so the getGameSchedule payload stays whole in results[1].
		string[] results = result.Split(':');
		if (results[0].Equals("login"))
		{
			// int.Parse throws on a non-numeric ID. In that case g_userName is not updated and
			// LoginCallBackGPGS is not called.
			g_userID = int.Parse(results[1]);
			g_userName = results[2];
			LoginCallBackGPGS(true);
		}
		else if (results[0].Equals("paySuccess"))
		{
			string pId = results[1];
			// Completes the purchase with strBuyID, the real ID stored by BuyProductID, rather
			// than the ID in the reply, then clears it so that processBuyID shows nothing pending.
			Purchaser.single.TAPTAPRealProcess( strBuyID);
			strBuyID = string.Empty;
		}
		else if (results[0].Equals("payFail"))
		{
			string pId = results[1];
			// Shows the reply's field as the message text, then clears the pending ID so a new
			// purchase can start.
			UIMgr.SetMsg(pId, true, false, string.Empty);
			strBuyID = string.Empty;
		}
		else if (results[0].Equals("getGameSchedule"))
		{
			string strCloudData = results[1];
			// An empty payload, as in "getGameSchedule:", counts as a failed load instead of being
			// decoded.
			if (strCloudData.Length > 0)
			{
				// Convert.FromBase64String throws FormatException on text that is not valid
				// Base64. Decoded bytes go to the same SaveManager.GetLoadData entry point that
				// the plugin load path uses.
				SaveManager.GetLoadData(System.Convert.FromBase64String(strCloudData));
			}
			else
			{
				// Goes through the singleton rather than this, which is the same object as long as
				// Awake has kept one instance.
				single.OnCloudLoadFailed();
			}
		}

		UnityEngine.Debug.Log("[TAPTAP CallBack LOG] " + results[0] + ":" + results[1]);
	}

	public void BuyProductID(string productName, string productID, string productRealID, int price)
	{
		// Stores productRealID for the later paySuccess handling, while productID is what the
		// native side receives. The two IDs may differ.
		strBuyID = productRealID;
		// g_userID is still 0 if no native login reply has arrived before the purchase.
		Pay(g_userID, productName, productID, price);
	}

	/// <summary>
	/// Opens the plugin's own achievement screen. It checks the plugin's authentication directly
	/// instead of bLogin, so a native-only login does not open it.
	/// </summary>
	public void ShowAchievement()
	{
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
		else
		{
			UnityEngine.Debug.Log("Cannot show Achievements, not logged in");
		}
	}

	/// <summary>
	/// Opens the plugin leaderboard screen under the same plugin-authentication check as
	/// ShowAchievement.
	/// </summary>
	public void ShowLeaderboard()
	{
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
		else
		{
			UnityEngine.Debug.Log("Cannot show leaderboard: not authenticated");
		}
	}

	/// <summary>
	/// Reports boss-battle achievements cumulatively. Each threshold that GC.nBossBattle meets is
	/// reported, so a value of 2 sends the first two and a value of 0 sends none. It is gated on
	/// bLogin and skipped when GC.isVIP is true.
	/// </summary>
	public void CheckAchievement()
	{
		if (bLogin == false)
		{
			return;
		}

		if (GC.isVIP)
		{
			return;
		}
		if (GC.nBossBattle >= 1)
		{
			// Progress 100.0 marks the achievement as fully completed. The empty callback ignores
			// the result, so a failed report is silent.
			Social.ReportProgress("CgkI_Pfo_4IYEAIQAw", 100.0, (bool success) =>
			{
			});
		}
		// Not an else-branch, so reaching the second threshold reports the first one again. The
		// repeat is harmless for an achievement that is already unlocked.
		if (GC.nBossBattle >= 2)
		{
			Social.ReportProgress("CgkI_Pfo_4IYEAIQBA", 100.0, (bool success) =>
			{
			});
		}
		if (GC.nBossBattle >= 3)
		{
			Social.ReportProgress("CgkI_Pfo_4IYEAIQBQ", 100.0, (bool success) =>
			{
			});
		}
	}

	/// <summary>
	/// Applies the same bLogin and GC.isVIP gates as the overload above, then hands quest
	/// achievements to the plugin-based Android mapping only.
	/// </summary>
	public void CheckAchievement(CALMENO.QuestType eID, int nClear)
	{
		if (bLogin == false)
		{
			return;
		}

		if (GC.isVIP)
		{
			return;
		}
		// Only this mapping is used here. CheckAchievementTapTap and CheckAchievementiOS are not
		// called from this method.
		CheckAchievementAndroid(eID, nClear);
	}

	/// <summary>
	/// Maps a quest type and tier count to numeric achievement IDs sent through AddAchievement
	/// together with a value. Tiers are cumulative: each "nClear &gt; k" test adds one more call.
	/// Example: eSurvivalDays with nClear 2 sends ID 20006 with value 100 and ID 20007 with value
	/// 200. Every AddAchievement call repeats the bLogin check, so while signed out each tier call
	/// runs InitializeGPGS and reports nothing.
	/// </summary>
	private void CheckAchievementTapTap(CALMENO.QuestType eID, int nClear)
	{
		switch (eID)
		{
			// The survival-day groups up to Diff10 have four tiers each. IDs rise by one per tier
			// and by four per group, with values 100, 200, 300 and 340.
			case CALMENO.QuestType.eSurvivalDays:
				{
					if(nClear>0) AddAchievement(g_userID,20006,100);
					if(nClear>1) AddAchievement(g_userID,20007,200);
					if(nClear>2) AddAchievement(g_userID,20008,300);
					if(nClear>3) AddAchievement(g_userID,20009,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff1:
				{
					if(nClear>0) AddAchievement(g_userID,20010,100);
					if(nClear>1) AddAchievement(g_userID,20011,200);
					if(nClear>2) AddAchievement(g_userID,20012,300);
					if(nClear>3) AddAchievement(g_userID,20013,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff2:
				{
					if(nClear>0) AddAchievement(g_userID,20014,100);
					if(nClear>1) AddAchievement(g_userID,20015,200);
					if(nClear>2) AddAchievement(g_userID,20016,300);
					if(nClear>3) AddAchievement(g_userID,20017,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff3:
				{
					if(nClear>0) AddAchievement(g_userID,20018,100);
					if(nClear>1) AddAchievement(g_userID,20019,200);
					if(nClear>2) AddAchievement(g_userID,20020,300);
					if(nClear>3) AddAchievement(g_userID,20021,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff4:
				{
					if(nClear>0) AddAchievement(g_userID,20022,100);
					if(nClear>1) AddAchievement(g_userID,20023,200);
					if(nClear>2) AddAchievement(g_userID,20024,300);
					if(nClear>3) AddAchievement(g_userID,20025,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff5:
				{
					if(nClear>0) AddAchievement(g_userID,20026,100);
					if(nClear>1) AddAchievement(g_userID,20027,200);
					if(nClear>2) AddAchievement(g_userID,20028,300);
					if(nClear>3) AddAchievement(g_userID,20029,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff6:
				{
					if(nClear>0) AddAchievement(g_userID,20030,100);
					if(nClear>1) AddAchievement(g_userID,20031,200);
					if(nClear>2) AddAchievement(g_userID,20032,300);
					if(nClear>3) AddAchievement(g_userID,20033,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff7:
				{
					if(nClear>0) AddAchievement(g_userID,20034,100);
					if(nClear>1) AddAchievement(g_userID,20035,200);
					if(nClear>2) AddAchievement(g_userID,20036,300);
					if(nClear>3) AddAchievement(g_userID,20037,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff8:
				{
					if(nClear>0) AddAchievement(g_userID,20038,100);
					if(nClear>1) AddAchievement(g_userID,20039,200);
					if(nClear>2) AddAchievement(g_userID,20040,300);
					if(nClear>3) AddAchievement(g_userID,20041,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff9:
				{
					if(nClear>0) AddAchievement(g_userID,20042,100);
					if(nClear>1) AddAchievement(g_userID,20043,200);
					if(nClear>2) AddAchievement(g_userID,20044,300);
					if(nClear>3) AddAchievement(g_userID,20045,340);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff10:
				{
					if(nClear>0) AddAchievement(g_userID,20046,100);
					if(nClear>1) AddAchievement(g_userID,20047,200);
					if(nClear>2) AddAchievement(g_userID,20048,300);
					if(nClear>3) AddAchievement(g_userID,20049,340);
				}
				break;
			// Single-tier cases ignore nClear and send their ID every time they are reached, even
			// when nClear is 0.
			case CALMENO.QuestType.eLilithRebirthLv:
				{
					AddAchievement(g_userID,20050,10);
				}
				break;				
			case CALMENO.QuestType.eElizabethRebirthLv:
				{
					AddAchievement(g_userID,20051,10);
				}
				break;				
			case CALMENO.QuestType.eRebeccaRebirthLv:
				{
					AddAchievement(g_userID,20052,10);
				}
				break;				
			case CALMENO.QuestType.eEmmaRebirthLv:
				{
					AddAchievement(g_userID,20053,10);
				}
				break;				
			case CALMENO.QuestType.eTaniaRebirthLv:
				{
					AddAchievement(g_userID,20054,10);
				}
				break;				
			case CALMENO.QuestType.eFloriaRebirthLv:
				{
					AddAchievement(g_userID,20055,10);
				}
				break;				
			case CALMENO.QuestType.eMaryElleRebirthLv:
				{
					AddAchievement(g_userID,20056,10);
				}
				break;				
			case CALMENO.QuestType.eNoCultureSurvival:
				{
					AddAchievement(g_userID,20057,100);
				}
				break;				
			case CALMENO.QuestType.eNoDearlerSurvival:
				{
					AddAchievement(g_userID,20058,100);
				}
				break;				
			// This case sends ID 20060, and the next case sends 20059, the reverse of their order
			// in the switch.
			case CALMENO.QuestType.eSpecialModiRoomOneGame:
				{
					AddAchievement(g_userID,20060,10);
				}
				break;				
			case CALMENO.QuestType.eSpecialModiMonsterOneGame:
				{
					AddAchievement(g_userID,20059,10);
				}
				break;				
			case CALMENO.QuestType.eNoSpecialModiRoomSurvival:
				{
					AddAchievement(g_userID,20061,300);
				}
				break;				
			case CALMENO.QuestType.eMonsterBatch:
				{
					AddAchievement(g_userID,20062,50);
				}
				break;				
			case CALMENO.QuestType.eBuildTrap:
				{
					AddAchievement(g_userID,20063,15);
				}
				break;				
			case CALMENO.QuestType.eNoMWUpgradeSurvival:
				{
					AddAchievement(g_userID,20064,300);
				}
				break;				
			case CALMENO.QuestType.eNoBuildFunctionSurvival:
				{
					AddAchievement(g_userID,20065,100);
				}
				break;				
			case CALMENO.QuestType.eOneMonsterAccRage:
				{
					AddAchievement(g_userID,20066,1000);
				}
				break;				
			case CALMENO.QuestType.eMWLv:
				{
					AddAchievement(g_userID,20067,300);
				}
				break;	
			// From Diff11 on, the groups have five tiers with values 100 to 500, so an nClear of 5
			// or more sends all five calls.
			case CALMENO.QuestType.eSurvivalDaysDiff11:
				{
					if(nClear>0) AddAchievement(g_userID,20068,100);
					if(nClear>1) AddAchievement(g_userID,20069,200);
					if(nClear>2) AddAchievement(g_userID,20070,300);
					if(nClear>3) AddAchievement(g_userID,20071,400);
					if(nClear>4) AddAchievement(g_userID,20072,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff12:
				{
					if(nClear>0) AddAchievement(g_userID,20073,100);
					if(nClear>1) AddAchievement(g_userID,20074,200);
					if(nClear>2) AddAchievement(g_userID,20075,300);
					if(nClear>3) AddAchievement(g_userID,20076,400);
					if(nClear>4) AddAchievement(g_userID,20077,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff13:
				{
					if(nClear>0) AddAchievement(g_userID,20078,100);
					if(nClear>1) AddAchievement(g_userID,20079,200);
					if(nClear>2) AddAchievement(g_userID,20080,300);
					if(nClear>3) AddAchievement(g_userID,20081,400);
					if(nClear>4) AddAchievement(g_userID,20082,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff14:
				{
					if(nClear>0) AddAchievement(g_userID,20083,100);
					if(nClear>1) AddAchievement(g_userID,20084,200);
					if(nClear>2) AddAchievement(g_userID,20085,300);
					if(nClear>3) AddAchievement(g_userID,20086,400);
					if(nClear>4) AddAchievement(g_userID,20087,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff15:
				{
					if(nClear>0) AddAchievement(g_userID,20088,100);
					if(nClear>1) AddAchievement(g_userID,20089,200);
					if(nClear>2) AddAchievement(g_userID,20090,300);
					if(nClear>3) AddAchievement(g_userID,20091,400);
					if(nClear>4) AddAchievement(g_userID,20092,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff16:
				{
					if(nClear>0) AddAchievement(g_userID,20093,100);
					if(nClear>1) AddAchievement(g_userID,20094,200);
					if(nClear>2) AddAchievement(g_userID,20095,300);
					if(nClear>3) AddAchievement(g_userID,20096,400);
					if(nClear>4) AddAchievement(g_userID,20097,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff17:
				{
					if(nClear>0) AddAchievement(g_userID,20098,100);
					if(nClear>1) AddAchievement(g_userID,20099,200);
					if(nClear>2) AddAchievement(g_userID,20100,300);
					if(nClear>3) AddAchievement(g_userID,20101,400);
					if(nClear>4) AddAchievement(g_userID,20102,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff18:
				{
					if(nClear>0) AddAchievement(g_userID,20103,100);
					if(nClear>1) AddAchievement(g_userID,20104,200);
					if(nClear>2) AddAchievement(g_userID,20105,300);
					if(nClear>3) AddAchievement(g_userID,20106,400);
					if(nClear>4) AddAchievement(g_userID,20107,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff19:
				{
					if(nClear>0) AddAchievement(g_userID,20108,100);
					if(nClear>1) AddAchievement(g_userID,20109,200);
					if(nClear>2) AddAchievement(g_userID,20110,300);
					if(nClear>3) AddAchievement(g_userID,20111,400);
					if(nClear>4) AddAchievement(g_userID,20112,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff20:
				{
					if(nClear>0) AddAchievement(g_userID,20113,100);
					if(nClear>1) AddAchievement(g_userID,20114,200);
					if(nClear>2) AddAchievement(g_userID,20115,300);
					if(nClear>3) AddAchievement(g_userID,20116,400);
					if(nClear>4) AddAchievement(g_userID,20117,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalNoRest:
				{
					if(nClear>0) AddAchievement(g_userID,20118,100);
					if(nClear>1) AddAchievement(g_userID,20119,200);
					if(nClear>2) AddAchievement(g_userID,20120,300);
					if(nClear>3) AddAchievement(g_userID,20121,400);
					if(nClear>4) AddAchievement(g_userID,20122,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster5:
				{
					if(nClear>0) AddAchievement(g_userID,20123,100);
					if(nClear>1) AddAchievement(g_userID,20124,200);
					if(nClear>2) AddAchievement(g_userID,20125,300);
					if(nClear>3) AddAchievement(g_userID,20126,400);
					if(nClear>4) AddAchievement(g_userID,20127,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster4:
				{
					if(nClear>0) AddAchievement(g_userID,20128,100);
					if(nClear>1) AddAchievement(g_userID,20129,200);
					if(nClear>2) AddAchievement(g_userID,20130,300);
					if(nClear>3) AddAchievement(g_userID,20131,400);
					if(nClear>4) AddAchievement(g_userID,20132,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster3:
				{
					if(nClear>0) AddAchievement(g_userID,20133,100);
					if(nClear>1) AddAchievement(g_userID,20134,200);
					if(nClear>2) AddAchievement(g_userID,20135,300);
					if(nClear>3) AddAchievement(g_userID,20136,400);
					if(nClear>4) AddAchievement(g_userID,20137,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster2:
				{
					if(nClear>0) AddAchievement(g_userID,20138,100);
					if(nClear>1) AddAchievement(g_userID,20139,200);
					if(nClear>2) AddAchievement(g_userID,20140,300);
					if(nClear>3) AddAchievement(g_userID,20141,400);
					if(nClear>4) AddAchievement(g_userID,20142,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalNoTrap:
				{
					if(nClear>0) AddAchievement(g_userID,20143,100);
					if(nClear>1) AddAchievement(g_userID,20144,200);
					if(nClear>2) AddAchievement(g_userID,20145,300);
					if(nClear>3) AddAchievement(g_userID,20146,400);
					if(nClear>4) AddAchievement(g_userID,20147,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalNoEvent:
				{
					if(nClear>0) AddAchievement(g_userID,20148,100);
					if(nClear>1) AddAchievement(g_userID,20149,200);
					if(nClear>2) AddAchievement(g_userID,20150,300);
					if(nClear>3) AddAchievement(g_userID,20151,400);
					if(nClear>4) AddAchievement(g_userID,20152,500);
				}
				break;
			// Four tiers whose values grow tenfold, from 10000 to 10000000, all within int range.
			// Example: nClear 3 sends 20153, 20154 and 20155.
			case CALMENO.QuestType.eHighestDamage:
				{
					if(nClear>0) AddAchievement(g_userID,20153,10000);
					if(nClear>1) AddAchievement(g_userID,20154,100000);
					if(nClear>2) AddAchievement(g_userID,20155,1000000);
					if(nClear>3) AddAchievement(g_userID,20156,10000000);
				}
				break;
			// Values step by two, from 3 to 11, across five tiers.
			case CALMENO.QuestType.eMaxDebuffCount:
				{
					if(nClear>0) AddAchievement(g_userID,20157,3);
					if(nClear>1) AddAchievement(g_userID,20158,5);
					if(nClear>2) AddAchievement(g_userID,20159,7);
					if(nClear>3) AddAchievement(g_userID,20160,9);
					if(nClear>4) AddAchievement(g_userID,20161,11);
				}
				break;
			case CALMENO.QuestType.eSurvivalNoSpecial:
				{ 
					if(nClear>0) AddAchievement(g_userID,20162,100);
					if(nClear>1) AddAchievement(g_userID,20163,200);
					if(nClear>2) AddAchievement(g_userID,20164,300);
					if(nClear>3) AddAchievement(g_userID,20165,400);
					if(nClear>4) AddAchievement(g_userID,20166,500);
				}
				break;
			case CALMENO.QuestType.eSurvivalNoMonster:
				{ 
					if(nClear>0) AddAchievement(g_userID,20167,100);
					if(nClear>1) AddAchievement(g_userID,20168,200);
					if(nClear>2) AddAchievement(g_userID,20169,300);
					if(nClear>3) AddAchievement(g_userID,20170,400);
					if(nClear>4) AddAchievement(g_userID,20171,500);
				}
				break;
			// Values of 1000, 3000, 5000, 7200 and 10000 across five tiers.
			case CALMENO.QuestType.eMaxGold:
				{ 
					if(nClear>0) AddAchievement(g_userID,20172,1000);
					if(nClear>1) AddAchievement(g_userID,20173,3000);
					if(nClear>2) AddAchievement(g_userID,20174,5000);
					if(nClear>3) AddAchievement(g_userID,20175,7200);
					if(nClear>4) AddAchievement(g_userID,20176,10000);
				}
				break;
			case CALMENO.QuestType.ePerfectGame:
				{
					if(nClear>0) AddAchievement(g_userID,20177,100);
					if(nClear>1) AddAchievement(g_userID,20178,200);
					if(nClear>2) AddAchievement(g_userID,20179,300);
					if(nClear>3) AddAchievement(g_userID,20180,400);
					if(nClear>4) AddAchievement(g_userID,20181,500);
				}
				break;
		}
	}

	/// <summary>
	/// Same quest-to-achievement role as the Android mapping, through Social.ReportProgress with
	/// string IDs. The groups up to Diff10 report all four tiers, and the single-tier cases report
	/// unconditionally. Most five-tier groups report only the top tier, which uses the same ID
	/// string as the matching top tier in CheckAchievementAndroid.
	/// </summary>
	private void CheckAchievementiOS(CALMENO.QuestType eID, int nClear)
	{
		switch (eID)
		{
			case CALMENO.QuestType.eSurvivalDays:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQCg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQCw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff1:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff2:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff3:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff4:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff5:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff6:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff7:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff8:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff9:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff10:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQNA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQNQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eLilithRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQNg", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eElizabethRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQNw", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eRebeccaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOA", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eEmmaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOQ", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eTaniaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOg", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eFloriaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOw", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eMaryElleRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPA", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eNoCultureSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPQ", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eNoDearlerSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPg", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eSpecialModiRoomOneGame:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPw", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eSpecialModiMonsterOneGame:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQA", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eNoSpecialModiRoomSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQQ", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eMonsterBatch:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQg", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eBuildTrap:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQw", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eNoMWUpgradeSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRA", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eNoBuildFunctionSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRQ", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eOneMonsterAccRage:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRg", 100, (bool success) =>
					{
					});
				}
				break;				
			case CALMENO.QuestType.eMWLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRw", 100, (bool success) =>
					{
					});
				}
				break;	
			// Only the fifth tier is reported here, so an nClear of 1 to 4 sends nothing for this
			// group.
			case CALMENO.QuestType.eSurvivalDaysDiff11:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQUA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff12:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQVg", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff13:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQWw", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff14:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQYA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff15:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQZA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff16:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQaQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff17:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQbg", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff18:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQcw", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff19:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQeA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff20:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQfQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoRest:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQggE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster5:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQhwE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			// Unlike the neighbouring groups in this method, this one reports all five tiers, with
			// the same IDs as the Android mapping.
			case CALMENO.QuestType.eSurvivalLeastGradeMonster4:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQiAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQiQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQigE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQiwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQjAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster3:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQkQE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster2:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQlgE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoTrap:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQmwE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoEvent:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQoAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			// Only the fourth tier is reported, at nClear greater than 3, matching the top tier of
			// the Android mapping.
			case CALMENO.QuestType.eHighestDamage:
				{
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQpAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eMaxDebuffCount:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQqQE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoSpecial:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQrgE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoMonster:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQswE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eMaxGold:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQuAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.ePerfectGame:
				{
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQvQE", 100, (bool success) =>
						{
						});
					}
				}
				break;
		}
	}

	/// <summary>
	/// The mapping that CheckAchievement actually uses. For each quest type it reports every tier
	/// that nClear passes, each at 100 percent. Example: eSurvivalDaysDiff12 with nClear 3 sends
	/// three reports. Tiered groups send nothing when nClear is 0 or less, counts above the tier
	/// count send all tiers, and quest types without a case send nothing.
	/// </summary>
	private void CheckAchievementAndroid(CALMENO.QuestType eID, int nClear)
	{
		switch (eID)
		{
			// Four tiers for the base survival group and for each group up to Diff10.
			case CALMENO.QuestType.eSurvivalDays:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQCg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQCw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff1:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQDw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff2:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQEw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff3:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQFw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff4:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQGw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff5:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQHw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff6:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQIw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff7:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQJw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff8:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQKw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff9:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQLw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff10:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQMw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQNA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQNQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			// Single-tier cases report unconditionally, ignoring nClear.
			case CALMENO.QuestType.eLilithRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQNg", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eElizabethRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQNw", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eRebeccaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOA", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eEmmaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOQ", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eTaniaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOg", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eFloriaRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQOw", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eMaryElleRebirthLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPA", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eNoCultureSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPQ", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eNoDearlerSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPg", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eSpecialModiRoomOneGame:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQPw", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eSpecialModiMonsterOneGame:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQA", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eNoSpecialModiRoomSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQQ", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eMonsterBatch:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQg", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eBuildTrap:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQQw", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eNoMWUpgradeSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRA", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eNoBuildFunctionSurvival:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRQ", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eOneMonsterAccRage:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRg", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.QuestType.eMWLv:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQRw", 100, (bool success) =>
					{
					});
				}
				break;
			// Five tiers from here on, so nClear 5 or more reports every ID in the group.
			case CALMENO.QuestType.eSurvivalDaysDiff11:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQTQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQTg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQTw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQUQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQUA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff12:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQUg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQUw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQVA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQVQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQVg", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff13:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQVw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQWA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQWQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQWg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQWw", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff14:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQXA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQXg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQXQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQXw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQYA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff15:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQYQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQYg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQYw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQvgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQZA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff16:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQZQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQZg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQZw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQaA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQaQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff17:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQag", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQaw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQbA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQbQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQbg", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff18:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQbw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQcA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQcQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQcg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQcw", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff19:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQdA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQdQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQdg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQdw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQeA", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalDaysDiff20:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQeQ", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQeg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQew", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQfA", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQfQ", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoRest:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQfg", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQfw", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQgAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQgQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQggE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster5:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQgwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQhAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQhQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQhgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQhwE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster4:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQiAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQiQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQigE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQiwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQjAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster3:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQjQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQjgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQjwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQkAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQkQE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalLeastGradeMonster2:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQkgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQkwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQlAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQlQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQlgE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoTrap:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQlwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQmAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQmQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQmgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQmwE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoEvent:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQnAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQnQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQngE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQnwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQoAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			// Four tiers only, so nClear values from 4 upward all send the same four reports.
			case CALMENO.QuestType.eHighestDamage:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQoQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQogE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQowE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQpAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eMaxDebuffCount:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQpQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQpgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQpwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQqAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQqQE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoSpecial:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQqgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQqwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQrAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQrQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQrgE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eSurvivalNoMonster:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQrwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQsAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQsQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQsgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQswE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.eMaxGold:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQtAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQtQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQtgE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQtwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQuAE", 100, (bool success) =>
						{
						});
					}
				}
				break;
			case CALMENO.QuestType.ePerfectGame:
				{
					if (nClear > 0)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQuQE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 1)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQugE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 2)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQuwE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 3)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQvAE", 100, (bool success) =>
						{
						});
					}
					if (nClear > 4)
					{
						Social.ReportProgress("CgkI_Pfo_4IYEAIQvQE", 100, (bool success) =>
						{
						});
					}
				}
				break;
		}
	}

	/// <summary>
	/// Reports completion for the two Mawang keys that have a case. Any other key matches no case
	/// and sends nothing. It is gated on bLogin and GC.isVIP like the quest achievements.
	/// </summary>
	public void CheckAchievementMawang(CALMENO.MawangKey eID)
	{
		if (bLogin == false)
		{
			return;
		}

		if (GC.isVIP)
		{
			return;
		}
		switch (eID)
		{
			case CALMENO.MawangKey.eMWTest:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQBg", 100, (bool success) =>
					{
					});
				}
				break;
			case CALMENO.MawangKey.eMWTest2:
				{
					Social.ReportProgress("CgkI_Pfo_4IYEAIQBw", 100, (bool success) =>
					{
					});
				}
				break;
		}
	}


	/// <summary>
	/// Sends nScore to up to three leaderboards: one chosen by Mawang key, one by difficulty band,
	/// and one by challenge key when the current battle mode is eChallenge. Example: eMWTest3 with
	/// nDiff 15 outside challenge mode sends two scores. Callbacks ignore the result.
	/// </summary>
	public void ReportLeaderBoard(CALMENO.MawangKey eID,
								   CALMENO.ChallengeBattleKey eChl,
								   int nDiff,
								   long nScore)
	{
		// Gated on isLogin, not bLogin, so an authenticated plugin user can report here even while
		// bLogin is false.
		if (isLogin == false)
		{
			return;
		}

		// Scores below 1, including 0 and negative values, are never sent.
		if (nScore < 1)
		{
			return;
		}

		// Skipped entirely when GC.isVIP is true, before any board is chosen.
		if (GC.isVIP)
		{
			return;
		}

		// 마왕 최고 점수
		switch (eID)
		{
			// Keys with no case send nothing to the per-key board, but the band and challenge
			// reports below still run.
			case CALMENO.MawangKey.eMWTest:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQAQ", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest2:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQAg", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest3:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQSA", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest4:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQSQ", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest5:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQSg", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest6:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQSw", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest7:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQTA", (bool obj) => { });
				}
				break;
			case CALMENO.MawangKey.eMWTest8:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQxwE", (bool obj) => { });
				}
				break;
		}

		// Bands include their upper bound: 1 to 10, 11 to 20 and 21 to 30. Example: nDiff 10 goes
		// to the first board and 11 to the second. 0 and values above 30 skip this report.
		if (nDiff > 0 && nDiff <= 10)
		{
			Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQCA", (bool obj) => { });
		}
		else if (nDiff > 10 && nDiff <= 20)
		{
			Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQvwE", (bool obj) => { });
		}
		else if (nDiff > 20 && nDiff <= 30)
		{
			Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQyAE", (bool obj) => { });
		}

		// Outside challenge mode eChl is ignored, and the method ends after the per-key and band
		// reports.
		if (GC.current.eBattleMode != CALMENO.BattleMode.eChallenge)
		{
			return;
		}

		// 선행자의이슈 챌린지 최고 점수
		switch (eChl)
		{
			case CALMENO.ChallengeBattleKey.eBreakIllusion:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQxAE", (bool obj) => { });
				}
				break;
			case CALMENO.ChallengeBattleKey.eCareMawang:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQwgE", (bool obj) => { });
				}
				break;
			case CALMENO.ChallengeBattleKey.eChoiceAB:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQwQE", (bool obj) => { });
				}
				break;
			case CALMENO.ChallengeBattleKey.eEarthquake:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQxgE", (bool obj) => { });
				}
				break;
			case CALMENO.ChallengeBattleKey.eMetronome:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQwAE", (bool obj) => { });
				}
				break;
			case CALMENO.ChallengeBattleKey.ePoorTenant:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQwwE", (bool obj) => { });
				}
				break;
			case CALMENO.ChallengeBattleKey.eUnknownFate:
				{
					Social.ReportScore(nScore, "CgkI_Pfo_4IYEAIQxQE", (bool obj) => { });
				}
				break;
		}
    }

	/// <summary>
	/// Shows the save-failure message and sets the popup state only while the cloud-data popup
	/// exists. Otherwise a failure leaves no visible trace here.
	/// </summary>
	public void OnCloudSaveFailed()
	{
		if (PopupCloudData.obj != null)
		{
			UIMgr.SetMsg(BData.GetStrings("UI0280"), true, false, string.Empty);
			PopupCloudData.obj.SetState(PopupCloudData.State.eCloudSaveFailed);
		}
	}

	/// <summary>
	/// Load counterpart of OnCloudSaveFailed, reached from plugin read failures, the native
	/// empty-payload reply and the GC.isVIP path. It acts only when the popup exists.
	/// </summary>
	public void OnCloudLoadFailed()
	{
		if (PopupCloudData.obj != null)
		{
			UIMgr.SetMsg(BData.GetStrings("UI0281"), true, false, string.Empty);
			PopupCloudData.obj.SetState(PopupCloudData.State.eCloudLoadFailed);
		}
	}



	public void SaveUserID()
	{
		// The explicit string cast throws InvalidCastException if strAccountID holds a value of
		// another type, and passes null through unchanged.
		string strDBAccount = (string)GC.current.strAccountID;
		if (string.IsNullOrEmpty(strDBAccount) == true ||
			(strDBAccount.Contains("@") == false || strDBAccount.Contains(".") == false))
		{
			GC.current.strAccountID = strUserID;
		}
	}

	/// <summary>
	/// Returns true only for a non-empty string containing both '@' and '.' in any position and in
	/// any order. "a.b@c" passes, so this is a loose shape test, not full address validation.
	/// </summary>
	public bool CheckUserID(string strID)
	{
		if (string.IsNullOrEmpty(strID))
		{
			return false;
		}
		if ((strID.Contains("@") == false || strID.Contains(".") == false))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Starts the save chain on the shared slot: open, then OnSavedGameOpened, SaveGame and
	/// OnSavedGameWritten.
	/// </summary>
	public void CloudSave()
	{
		OpenSavedGame(strCloud, true);
	}

	/// <summary>
	/// Starts the load chain on the same slot: open, then OnSavedLoadOpened, LoadGameData and
	/// OnSavedGameDataRead.
	/// </summary>
	public void CloudLoad()
	{
		OpenSavedGame(strCloud, false);
	}

	/// <summary>
	/// Opens the named snapshot and routes the result to the save or load handler. While bLogin is
	/// false it returns with no failure callback, so the popup is told nothing.
	/// </summary>
	private void OpenSavedGame(string filename, bool bSave)
	{
		if (bLogin == false)
		{
			return;
		}

		// When GC.isVIP is true the cloud is bypassed, and the matching failure handler runs at
		// once so the popup still receives a result.
		if (GC.isVIP)
		{
			if(bSave) OnCloudSaveFailed();
			else OnCloudLoadFailed();
			return;
		}

		// Only usable after InitializeGPGS has enabled saved games in the configuration and
		// activated the plugin.
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		if (bSave)
		{
			// ReadCacheOrNetwork allows a cached copy. UseLongestPlaytime resolves conflicting
			// copies by keeping the one with the greatest recorded play time, which is why
			// SaveGame updates that time.
			savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
		}
		else
		{
			savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedLoadOpened);
		}
	}

	/// <summary>
	/// On a successful open, adds the real time elapsed since the last mark to the snapshot's
	/// stored play time and commits the current save data. Example: a stored total of 1 h with the
	/// mark at 100 s and realtime at 400 s commits 1 h 5 min.
	/// </summary>
	public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			// handle reading or writing of saved game.
			TimeSpan elapsed = TimeSpan.FromSeconds(Time.realtimeSinceStartup - fPlaytimeMark);
			// The mark moves before SaveGame runs, so the counted seconds are used up even if
			// SaveGame then rejects empty data.
			fPlaytimeMark = Time.realtimeSinceStartup;
			// GetSaveData is read at this point, after the open succeeds, so the snapshot stores
			// the game state as it is when the plugin responds.
			SaveGame(game, SaveManager.GetSaveData(), game.TotalTimePlayed + elapsed);
		}
		else
		{
			// handle error
			OnCloudSaveFailed();
		}
	}

	/// <summary>
	/// A successful open goes on to read the snapshot bytes; any other status is a load failure.
	/// </summary>
	public void OnSavedLoadOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			LoadGameData(game);
		}
		else
		{
			OnCloudLoadFailed();
			// handle error
		}
	}

	void LoadGameData(ISavedGameMetadata game)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		// Reading is a second asynchronous step, and its result arrives in OnSavedGameDataRead.
		savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
	}

	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			// Raw snapshot bytes go to the same loader that the native getGameSchedule reply feeds
			// after Base64 decoding.
			SaveManager.GetLoadData(data);
		}
		else
		{
			// handle error
			OnCloudLoadFailed();
		}
	}

	/// <summary>
	/// Rejects null or zero-length data as a save failure without committing anything. Otherwise it
	/// writes the bytes with updated play time and a description, and the result arrives in
	/// OnSavedGameWritten.
	/// </summary>
	private void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
	{
		if (savedData == null)
		{
			OnCloudSaveFailed();
			return;
		}
		if (savedData.Length == 0)
		{
			OnCloudSaveFailed();
			return;
		}

		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		// The description embeds DateTime.Now formatted with the device's current culture, so its
		// text varies between devices.
		SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
									.WithUpdatedPlayedTime(totalPlaytime)
									.WithUpdatedDescription("Saved game at " + DateTime.Now)
									.Build();

		// CommitUpdate replaces the snapshot contents with savedData, so whatever was stored
		// before in the slot is overwritten.
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
	}

	/// <summary>
	/// On success it shows the saved message, records GC.current as SaveManager.cloudData and moves
	/// the popup to its load-ready state, but only while the popup exists. Without the popup,
	/// success has no effect here. Any other status runs OnCloudSaveFailed.
	/// </summary>
	public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			if (PopupCloudData.obj != null)
			{
				UIMgr.SetMsg(BData.GetStrings("UI0277"), true, false, string.Empty);
				// Records what was just uploaded as the cloud copy, and is done only in the popup
				// branch.
				SaveManager.cloudData = GC.current;
				PopupCloudData.obj.SetState(PopupCloudData.State.eCloudLoadReady);
			}
			
		}
		else
		{
			OnCloudSaveFailed();
		}
	}


}
