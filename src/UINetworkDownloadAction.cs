/*
 * Downloads the files handed over in the previous scene's data pack, with up to a master-defined
 * number of requests running at once, and shows combined progress as a percentage and megabytes.
 * ExecuteMulti dispatches list indices while the in-flight count multiCount is under the limit,
 * then waits for every request. Each _ExecuteMulti coroutine fetches one URL and writes the bytes
 * through the model, or else records the item in RetryDownloads. With no failures the CRC is saved
 * and login buttons appear; otherwise an error dialog returns to the title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Transition;

public class UINetworkDownloadAction : CommonUIAction
{
    private List<MasterDownloadModel> newDownloads = new List<MasterDownloadModel>();
    /// <summary>
    /// Replaced in Play by the master-defined limit, so 20 only applies before Play runs.
    /// </summary>
    private int MAX_MULTI_DOWNLOAD = 20;

    [SerializeField]
    UILabel _totalLabel;

    [SerializeField]
    UIProgressBar _totalBar;

    [SerializeField]
    GameObject _video;

    [SerializeField]
    GameObject _nextBtn;
    
    [SerializeField]
    UILabel _totalLabelW;

    [SerializeField]
    GameObject _nextBtnW;

    /// <summary>
    /// totalCount counts finished downloads, while totalCompSize and totalSize are the byte totals
    /// behind the gauge. offsetMulti is the next index to start and multiCount is the number of
    /// requests in flight.
    /// </summary>
    int totalCount;
    ulong totalCompSize, totalSize;
    int offsetMulti;
    int multiCount;
    bool isWriteError = false;
    /// <summary>
    /// Any entry in RetryDownloads when ExecuteMulti ends makes the run fail. wwwList tracks live
    /// requests so that OnDestroy can dispose them.
    /// </summary>
    List<MasterDownloadModel> RetryDownloads = new List<MasterDownloadModel>();
    List<WWW> wwwList = new List<WWW>();
    int maxCount{ get { return newDownloads.Count; } }
    
    public class UINeteworkDownloadSceneDataPack : SceneDataPack 
    {
        readonly string  _prevGameScenes;

        /// <summary>
        /// Records the active scene's name as the scene to return to, with no additive scenes.
        /// </summary>
        public UINeteworkDownloadSceneDataPack(List<MasterDownloadModel> list)
        {
            _prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            DonwloadList = list;
        }

        public override string PreviousGameScene
        {
            get { return _prevGameScenes; }
        }

        public override string[] PreviousAdditiveScene 
        {
            get { return null; }
        }

        public List<MasterDownloadModel> DonwloadList{ get; set; }
    }

    protected override void Awake()
    {
	    // Mission-clear handling on GameManager is switched off while this screen runs.
	    if( SingletonMonoBehaviour<GameManager>.Instance != null )
	    {
		    SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	    }
    }

    protected override void StartInit()
    {	
		base.StartInit();
	    // Without a data pack, Init is never called and newDownloads stays empty, so ExecuteMulti
	    // breaks out at once and takes the success path.
	    UINetworkDownloadAction.UINeteworkDownloadSceneDataPack dataPack = Transition.SceneLoader.PreviousSceneData as UINetworkDownloadAction.UINeteworkDownloadSceneDataPack;
		if (dataPack != null)
		{
			Init(dataPack.DonwloadList);
		}
        UpdateUI();

        if (_nextBtn != null)
        {
            // Both next buttons start the login coroutine. ExecuteMulti sets them active only
            // after a successful run.
            GameView.UpdateButtonAction(_nextBtn, delegate ()
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
            }, 1);
        }

        if (_nextBtnW != null)
        {
            GameView.UpdateButtonAction(_nextBtnW, delegate ()
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
            }, 1);
        }
	}

    /// <summary>
    /// Downloading begins only once the scene transition has ended.
    /// </summary>
    protected override void StartTrasitionEnd()
    {
        Play();
    }

    void OnDestroy()
    {
        foreach (WWW www in wwwList)
        {
            if (www != null)
            {
                www.Dispose();
            }
        }
    }

    public void Init(List<MasterDownloadModel> list)
    {
        // A null list or a null entry counts as a failure. A blank model is queued in
        // RetryDownloads so the final check shows the error dialog, even though null entries
        // themselves are skipped without a request. Sizes of the other entries are summed; for
        // example, 3 MB and 5 MB give a totalSize of 8 MB.
        newDownloads = list ?? new List<MasterDownloadModel>();

        bool isError = false;
        if (list == null)
        {
            isError = true;
        }
        foreach (var download in newDownloads)
        {
            if (download == null)
            {
                Debug.Log("NetworkDownloadAction.Init.foreach MasterDownloadModel is null");
                isError = true;
                continue;
            }
            totalSize += download.size;
        }
        totalCount = 0;
        
        if ( isError )
        {
            RetryDownloads.Add(new MasterDownloadModel());
        }
    }

    public void UpdateUI()
    {
        UpdateTotalGage();
    }

    void UpdateTotalGage()
    {
        if (_totalLabel != null)
        {
            // For example, 1,572,864 of 4,194,304 bytes displays as 37.5% 1.50/4.00MB, since
            // 1,048,576 bytes make one MB here.
            float downloadSizePercent = (float)((double)totalCompSize / (double)totalSize * 100.0);
            _totalLabel.text = CustomString.Formats("{0:0.0}% {1:0.00}/{2:0.00}MB", downloadSizePercent, totalCompSize / 1024.0 / 1024.0, totalSize / 1024.0 / 1024.0);
            if (_totalLabelW != null)
            {
                _totalLabelW.text = CustomString.Formats("{0:0.0}% {1:0.00}/{2:0.00}MB", downloadSizePercent, totalCompSize / 1024.0 / 1024.0, totalSize / 1024.0 / 1024.0);
            }
        }
        if (_totalBar != null)
        {
            // The bar stays invisible until at least one file has completed.
            _totalBar.alpha = ((totalCount <= 0) ? 0.0f : 1.0f);
            _totalBar.value = (float)totalCompSize / totalSize;
        }
    }

    public void Play()
    {
        // Screen sleep is disabled for the whole run and restored to the system setting when
        // ExecuteMulti ends, on both the success and failure paths.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        UpdateUI();
        MAX_MULTI_DOWNLOAD = MasterDefineModel.GetMultiDLMAX();
        Debug.Log("NewDownload : " + newDownloads.Count);
        StartCoroutine(ExecuteMulti());
    }

    IEnumerator ExecuteMulti()
    {
    	while (true)
        {
            // Once every index has been dispatched, this polls once per real-time second until the
            // in-flight count reaches zero.
            if (offsetMulti >= maxCount)
            {
                while (multiCount > 0)
                {
                    yield return new WaitForSecondsRealtime(1);
            	}
            	break;
            }
            // Waits frame by frame for a free slot. For example, with a limit of 4 and 4 requests
            // running, the fifth starts only after a worker decrements multiCount.
            while (multiCount >= MAX_MULTI_DOWNLOAD)
            {
                yield return null;
            }
            // The dispatcher raises multiCount here and each worker lowers it once, including for
            // null entries, so every started coroutine frees exactly one slot.
            StartCoroutine(_ExecuteMulti(offsetMulti));
            offsetMulti++;
            multiCount++;
            UpdateUI();
            yield return null;
        }

        if (UserModel.myUser.IsTutorial && _video != null)
        {
            _video.SetActive (false);
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // isWriteError chooses the dialog text: a write failure in any item shows the
        // write-specific message.
        if (RetryDownloads.Count > 0)
        {
            GameCore.instance.ActiveClick(true);

            if( isWriteError )
            {
                WarningAction.Create(Localization.Get("ERROR"), Localization.Get("Warning_NewDownloadFailedDetail_Write"), () => {
                    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MainController> ().Title ());
                }, 5000
                );
            }
            else
            {
                WarningAction.Create(Localization.Get("ERROR"), Localization.Get("Warning_NewDownloadFailedDetail"), () => {
                    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MainController> ().Title ());
                }, 5000 
                );
            }
        }
        else
        {
            UpdateUI();

            // On success the CRC data is saved, and after a one-second pause the next buttons
            // appear.
            GameCore.instance.LoadC<DownloadController>().SaveCrc();
            yield return new WaitForSecondsRealtime(1);

            if (_nextBtn != null)
            {
                _nextBtn.SetActive(true);
            }

            if (_nextBtnW != null)
            {
                _nextBtnW.SetActive(true);
            }
        }
        yield return null;
    }

    IEnumerator _ExecuteMulti(int offset)
    {
        MasterDownloadModel masterDownload = newDownloads[offset];
        if (masterDownload == null)
        {
            multiCount--;
            yield break;
        }
        WWW www = new WWW(masterDownload.Url);
        wwwList.Add(www);
        // Each request gets 300 seconds, counted down with Time.deltaTime, so the limit is
        // measured in scaled game time.
        float timeOut = 300;
        while (www.isDone == false && timeOut >= 0)
        {
            timeOut -= Time.deltaTime;
            yield return null;
        }
        // The slot is released as soon as waiting ends, before the result is examined.
        multiCount--;

        // A timeout, a non-empty error string or a false return from Write each add the model to
        // RetryDownloads.
        if (timeOut <= 0)
        {
            Debug.Log("ERROR! TimeOut " + masterDownload.Url);
            RetryDownloads.Add(masterDownload);
            yield return null;
        }
        else if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("ERROR! " + www.error + " " + masterDownload.Url);
            RetryDownloads.Add(masterDownload);
            yield return null;
        }
        else
        {
            if (!masterDownload.Write(www.bytes))
            {
                isWriteError = true;
                Debug.Log("ERROR! Write Error " + masterDownload.Url);
                RetryDownloads.Add(masterDownload);
                yield return null;
            }
            // Completed bytes and the finished count grow after the write attempt, feeding the
            // next UpdateUI call.
            totalCompSize += (ulong)www.bytes.Length;
            totalCount++;
        }
        // The request is disposed and removed from wwwList, so OnDestroy only disposes requests
        // still running.
        www.Dispose();
        wwwList.Remove(www);
        www = null;
    }
}
