/*
 * Static wrappers over native functions linked into the iOS player for sharing, rating, mail, web
 * views and in-app purchase. Each public method calls its native counterpart only when running as
 * IPhonePlayer. On any other platform the void methods do nothing, IsProductAvailable returns
 * false and GetVersionName returns null, so callers need to handle those fallbacks. Every method
 * is static, so the class is used without an instance.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSBridge
{
	public static GameManager gameManager;

	#region Native
	/// <summary>
	/// "__Internal" resolves these symbols from the app binary itself, which exists only in an iOS
	/// build, so the platform checks below keep them from being called elsewhere.
	/// </summary>
	[DllImport("__Internal")]
	static extern void _TAG_ShareByWechat();
	[DllImport("__Internal")]
	static extern void _TAG_Share(int share);
	[DllImport("__Internal")]
	static extern void _TAG_ShowRateReminder();
	[DllImport("__Internal")]
	static extern void _TAG_Rate();
	[DllImport("__Internal")]
	static extern void _TAG_JoinQun();
	[DllImport("__Internal")]
	static extern void _TAG_SendEmail();
	[DllImport("__Internal")]
	static extern void _TAG_OpenWeibo();
	[DllImport("__Internal")]
	static extern void _TAG_OpenWebview(string url);
	[DllImport("__Internal")]
	static extern string _TAG_GetVersionName();
	[DllImport("__Internal")]
	static extern void _TAG_InitIAPManager();
	[DllImport("__Internal")]
	static extern bool _TAG_IsProductAvailable();
	[DllImport("__Internal")]
	static extern void _TAG_RequstProductInfo(string s);
	[DllImport("__Internal")]
	static extern void _TAG_BuyProduct(string s);
	[DllImport("__Internal")]
	static extern void _TAG_RestoreCompletedTransactions();
	#endregion

	public static void InitIAPManager () {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_InitIAPManager();
		}
	}

	/// <summary>
	/// Returns false off iOS, so purchase options read as unavailable in the editor and on other
	/// platforms.
	/// </summary>
	public static bool IsProductAvailable () {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _TAG_IsProductAvailable();
		}
		return false;
	}

	public static void RequstProductInfo (string s) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_RequstProductInfo(s);
		}
	}

	public static void BuyProduct(string s) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_BuyProduct(s);
		}
	}

	public static void RestoreCompletedTransactions() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_RestoreCompletedTransactions();
		}
	}

	public static void ShareByWechat() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_ShareByWechat();
		}
	}

	/// <summary>
	/// Passes the score through unchanged as the native int argument.
	/// </summary>
	public static void Share(int score) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_Share(score);
		}
	}

	public static void ShowRateReminder() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_ShowRateReminder();
		}
	}

	public static void Rate() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_Rate();
		}
	}

	public static void JoinQun() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_JoinQun();
		}
	}

	public static void SendEmail() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_SendEmail();
		}
	}

	public static void OpenWeibo() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_OpenWeibo();
		}
	}

	public static void OpenWebview(string url) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_TAG_OpenWebview(url);
		}
	}

	/// <summary>
	/// Returns null when not on iOS, so callers that show the version need a fallback.
	/// </summary>
	public static string GetVersionName() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _TAG_GetVersionName();
		}
		return null;
	}

}
