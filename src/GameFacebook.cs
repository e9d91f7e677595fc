/*
 * Wraps Facebook SDK calls on Android; app activation is sent only after the SDK reports that it
 * is initialized.
 */
using UnityEngine;

public class GameFacebook {

	private static int DeviceVersion
	{
		get
		{
			// Reads Build.VERSION.SDK_INT through JNI; if the call throws, the result is 0, which
			// counts as an old device.
			AndroidJavaClass nativeCall = new AndroidJavaClass ("android.os.Build$VERSION");  
			try
			{
				return nativeCall.GetStatic<int>("SDK_INT");
			}catch{

				return 0;
			}
		}
	}

	private static bool IsFacebookInit
	{
		get
		{
			return Facebook.Unity.FB.IsInitialized;
		}
	}

	public static void InitForFacebook()
	{
		if( GameFacebook.DeviceVersion < 16 )
		{
			// androidのAPIレベル換算でAndroid4以下の端末（Android2でFacebook APP Eventが有効になってる端末がほとんどなかった為）
			return ;
		}
	}

	public static void InitCallbackForFacebook()
	{
		if( IsFacebookInit )
		{
			Facebook.Unity.FB.ActivateApp();
		}
	}

	public static void OnHideUnity(bool isGameShown)
	{
	}

}
