using UnityEngine;
using System.Collections;
using System;

#if !UNITY_ANDROID
[AddComponentMenu("Scripts/Third_Party.NoneAndroid/BaiduLbs")]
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

    private Action<string> mLocCb = null;

    public bool Init (Action<string> locCb)
    {
      
      mLocCb = locCb;

      return true;
    }  

    public void locationNotify (string locInfo)
    {
      string locResult = string.Empty;
      if(locInfo != null) {
        locResult = locInfo.ToString();
      }

      if(mLocCb != null) {
        mLocCb(locResult);
      }
    }

    public bool StartLocate () {
      return false;
    }

    public void Uninit () {

    }

    public IEnumerator LbsLocate( Action<int, string> cb ) {

      yield return -9;
    }    
    
}
#endif
