/*
 * Wraps a static Java helper that reports the Android screen layout: the content container's edges
 * and the status and navigation bar heights. A persistent singleton holds the Java class once its
 * static init call succeeds. Every getter falls back to 0 while that handle is missing.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Third_Party.Android/ScreenAbout")]
public class ScreenAbout : MonoBehaviour
{
    public int CalcingInt;

    // Singleton (ScreenAbout)
    private static ScreenAbout _instance = null;

    /// <summary>
    /// Only an instance this getter creates itself gets Init called here; an instance already in
    /// the scene is returned as it is, and its getters return 0 until Init succeeds.
    /// </summary>
    public static ScreenAbout Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ScreenAbout)) as ScreenAbout;
             
                if (!_instance)
                {
                    GameObject screenObj = new GameObject("ScreenAbout");
                    _instance = screenObj.AddComponent(typeof(ScreenAbout)) as ScreenAbout;
                    _instance.Init();
                }
            }

            return _instance as ScreenAbout;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }    
    
    private ScreenAbout()
    {
    }

    private AndroidJavaClass mCnt = null;

    /// <summary>
    /// Passes the current activity to the Java init and caches the class only when init returns
    /// true, so a failed call is retried on the next Init and later calls after a success do
    /// nothing.
    /// </summary>
    public bool Init ()
    {
      if(mCnt == null)
      {
      AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
      
      AndroidJavaClass initClass = new AndroidJavaClass("com.zentero.andtools.ScreenAbout");
      bool iRes = initClass.CallStatic<bool>("init", new object[]{jo});
      if(iRes) {
        mCnt = initClass;
      }
      }

      return mCnt != null;
    }  

    //커스텀 안드로이드 전체 container rect
    //status bar 높이 보다 content 높이가 크다는 걸 유의하자 
    public int getViewTop () {
      // Queries Java on every call with no caching, so the value follows the current layout.
      if(mCnt != null) {
        return mCnt.CallStatic<int>("getViewTop");
      }
      return 0;
    }

    public int getViewBottom () {
      if(mCnt != null) {
        return mCnt.CallStatic<int>("getViewBottom");
      }
      return 0;
    }

    public int getViewLeft () {
      if(mCnt != null) {
        return mCnt.CallStatic<int>("getViewLeft");
      }
      return 0;
    }

    public int getViewRight () {
      if(mCnt != null) {
        return mCnt.CallStatic<int>("getViewRight");
      }
      return 0;
    }

    //상태바 높이
    // - always {0/1}
    public int getStatusBarHeight (int always) {
      if(mCnt != null) {
        // The always flag is sent to Java unchanged as an int.
        return mCnt.CallStatic<int>("getStatusBarHeight", always);
      }
      return 0;
    }
 
    //하단 네비게이션바 높이
    // - always {0/1} 
    public int getNavigationBarHeight (int always) {
      if(mCnt != null) {
        return mCnt.CallStatic<int>("getNavigationBarHeight", always);
      }
      return 0;
    }
}
