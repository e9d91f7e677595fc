using UnityEngine;
using System.Collections;
using System;

#if UNITY_ANDROID
[AddComponentMenu("Scripts/Third_Party.Android/BaiduLbs")]
public class BaiduLbs : MonoBehaviour
{

    // Singleton (BaiduLbs)
    private static BaiduLbs _instance = null;

    public static BaiduLbs Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(BaiduLbs)) as BaiduLbs;
             
                if (!_instance)
                {
                    GameObject sdkObj = new GameObject("BaiduLbs");
                    _instance = sdkObj.AddComponent(typeof(BaiduLbs)) as BaiduLbs;
                }
            }

            return _instance as BaiduLbs;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }    
    
    string mLastLocJson = string.Empty;

    private BaiduLbs()
    {
    }

    private System.Action<string> mLocCb = null;

    private AndroidJavaClass mLocCnt = null;
    
    public bool Init (System.Action<string> locCb)
    {
      
      mLocCb = locCb;

      if(mLocCnt == null)
      {
      AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
      
      AndroidJavaClass initClass = new AndroidJavaClass("com.zentero.lbslib.BaiduLbs");
      bool iRes = initClass.CallStatic<bool>("init", new object[]{jo , name, "locationNotify", 0});
      if(iRes) {
        mLocCnt = initClass;
        iRes = mLocCnt.CallStatic<bool>("checkGpsProvider" , new object[]{jo, true});
      }
      }

      return mLocCnt != null;
    }  

    public void locationNotify (string locInfo)
    {
      string locResult = string.Empty;
      if(locInfo != null) {
        locResult = locInfo.ToString();
      }

      if(mLocCb != null) {
        mLocCb.Invoke (locResult);
      }
    }

    public bool StartLocate () {
      if(mLocCnt != null) {
        bool bRes = mLocCnt.CallStatic<bool>("start");
        if(bRes){
          bRes = mLocCnt.CallStatic<bool>("openIndoorMode");
          return true;
        }
      }
      return false;
    }

    public void Uninit () {
      if(mLocCnt != null) {
        mLocCnt.CallStatic("stop");
      }
    }

    public IEnumerator LbsLocate( Action<int, string> cb ) {
      if(mLocCnt != null) {
        
        //캐시 리셋        
        mLocCnt.CallStatic("resetLastLocationResult");
        yield return 0;

        bool suc = mLocCnt.CallStatic<bool>("relocation" , true);        
        if(suc) {

          float interval = Time.realtimeSinceStartup + 30.0f;
          while(true) {

            string last = mLocCnt.CallStatic<string>("getLastLocationResult");
            if(last != null) {

             string resStr = last.ToString();
              if(string.Empty.Equals(resStr)) {
                  //로케이션 얻어오는 중
   
                  if(Time.realtimeSinceStartup > interval) {
                    if(cb != null) { cb(-4, "LbsLibTimeOut"); }
                    yield return -4;
                    break;
                  }

                  yield return 0;
                  yield return new WaitForSeconds(0.2f);
              }
              else {

                  if(cb != null) { cb(1, resStr); }
                  yield return 1;
                  break;
              }
            }
            else {
              if(cb != null) { cb(-3, "LbsLibNoListener"); }
              yield return -3;
              break;
            }
          }

        } 
        else {
          if(cb != null) { cb(-2, "LbsLibNotInit"); }  
          yield return -2;  
        }

      }
      else {
        if(cb != null) { cb(-1, "LbsLibNoCreate"); }      
        yield return -1;
      }
    }     
}
#endif
