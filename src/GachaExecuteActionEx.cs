/*
 * Runs a gacha reveal as a per-frame state machine: Update moves through _State, and each state
 * starts a coroutine that chains further coroutines for every reward before handing off to a
 * result object. StartInit turns the setup pack left by the previous scene into a reward list, the
 * highest rarity, and the rewards that get a cut-in, and the coroutines read these. Every timed
 * pause goes through wait, which shares _waitTime and _currentWaitTime and ends early once a tap
 * sets _isSkip while _isEnableSkip is true. A tap on the skip button jumps to RESULT, whose
 * coroutine stops the named animations, hides the effects, re-enables the cameras and shows the
 * result. Cube and background spin speeds are written to the rotate component and change sign
 * while isRotateReverse is set.
 */
using Transition;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
/// <summary>
/// ガチャガチャガチャ演出
/// </summary>
public class GachaExecuteActionEx : CommonUIAction
{
    
	/// <summary>
	/// Each speed tier sets three values for the rotate component: the cube, the first background
	/// and the second background. The changeRotate methods negate all three when the spin is
	/// reversed.
	/// </summary>
	private const int DEF_SPEED_CUBE = 2;
	private const int DEF_SPEED_BG1 = 2;
	private const int DEF_SPEED_BG2 = 4;
	
	private const int MID_SPEED_CUBE = 5;
	private const int MID_SPEED_BG1 = 5;
	private const int MID_SPEED_BG2 = 8;
	
	private const int HIGH_SPEED_CUBE = 15;
	private const int HIGH_SPEED_BG1 = 10;
	private const int HIGH_SPEED_BG2 = 12;

	/// <summary>
	/// Only the cube gets a faster top tier; changeRotateMaxSpeed keeps the HIGH background speeds.
	/// </summary>
	private const int SP_HIGH_SPEED_CUBE = 20;

	/// <summary>
	/// Parsed with ColorUtility.TryParseHtmlString as #RRGGBBAA strings for cube materials,
	/// particle materials and back-effect start colours.
	/// </summary>
	private const string COLOR_WHITE = "#FFFFFFaF";
	private const string COLOR_YELLOW = "#FFE726aF";
	private const string COLOR_LIGHTBLUE = "#49D9FFaF";
	private const string COLOR_LIGHTGREEN = "#C7FF00aF";
	private const string COLOR_RED = "#FD1E1E9F";
	private const string COLOR_ORANGE = "#FF7340aF";

	private const string COLOR_RED_LOW = "#FD1E1E88";
	private const string COLOR_YELLOW_LOW = "#FFE72688";
	private const string COLOR_LIGHTBLUE_LOW = "#49D9FF88";

	/// <summary>
	/// Compared against the pack's GachaType. StartInit and every cast treat any value other than
	/// GACHA_TYPE_UNIT as items, while the high-rarity checks test GACHA_TYPE_ITEM explicitly.
	/// </summary>
	private const int GACHA_TYPE_UNIT = 5;
	private const int GACHA_TYPE_ITEM = 1;

	/// <summary>
	/// Width and height given to both item sprites in setSprite.
	/// </summary>
	private const int GACHA_ITEM_SIZE = 200;

	/// <summary>
	/// Percent chances tested as Random.Range(0, 100) &lt;= rate. With 25, about one high-rarity
	/// pull in four plays the fake effect. With 10, about one high-rarity reward in ten spins in
	/// reverse.
	/// </summary>
	private const float RATE_FAKE = 25f;
	private const float RATE_FAKE_REVERSE = 10f;

	/// <summary>
	/// GENERAL_ANIMATION and LOTTELY_ANIMATION do nothing in Update because their coroutines set
	/// the next state themselves. INIT_RESULT is where the machine rests after toResult has been
	/// started, and END is set when it finishes.
	/// </summary>
	private enum STATE{
		INIT_GENERAL_ANIMATION,			// 共通演出の初期化
		WAIT_GENERAL_ANIMATION,			// 共通演出のタッチ待ち
		GENERAL_ANIMATION,				// 共通演出
		INIT_LOTTELY_ANIMATION,			// 抽選演出の初期化
		LOTTELY_ANIMATION,				// 抽選演出
		INIT_RESULT,
		RESULT,
		END
	}

	private STATE _State = STATE.INIT_GENERAL_ANIMATION;

	/// <summary>
	/// The camera used to turn taps into rays in checkInput.
	/// </summary>
	[SerializeField]
	private Camera gachaUiCamera;

	[SerializeField]
	private GameObject bgMain;
	[SerializeField]
	private GameObject btnTouch;
	[SerializeField]
	private GameObject bgEffect1;
	[SerializeField]
	private GameObject bgEffect2;
	[SerializeField]
	private GameObject effectImpactFlash;
	[SerializeField]
	private GameObject cubeMain;
	[SerializeField]
	private GameObject cubeEffectConverge;
	[SerializeField]
	private GameObject cubeEffectBurst;
	[SerializeField]
	private GameObject cubeEffectNormal;
	[SerializeField]
	private GameObject cubeEffectBlow;

	[SerializeField]
	private GameObject effectWhite;
	[SerializeField]
	private GameObject effectBlack;
	[SerializeField]
	private GameObject effectBlackFilm;
	[SerializeField]
	private GameObject effectNormalParticle;

	[SerializeField]
	private GameObject unitParent;
	[SerializeField]
	private GameObject unitDollParent;
	[SerializeField]
	private GameObject unitDoll;
	[SerializeField]
	private GameObject unitFlush;
	[SerializeField]
	private GameObject unitNew;
	[SerializeField]
	private GameObject unitCutin;
	/// <summary>
	/// One object per rarity step. showInfo lays out and shows the first rare entries and hides the
	/// rest.
	/// </summary>
	[SerializeField]
	private GameObject[] unitRarityList;
	/// <summary>
	/// setSprite reads indices 0 and 1, so this array needs at least two entries.
	/// </summary>
	[SerializeField]
	private ParticleSystem[] unitBackEffects;

	[SerializeField]
	private GameObject btnAllSkip;
	[SerializeField]
	private GameObject btnSkip;

	[SerializeField]
	private GameObject plateName;
	[SerializeField]
	private UnityEngine.UI.Text plateNameText;
	
	[SerializeField]
	private GameObject extKumaho;
	
	[SerializeField]
	private MeshRenderer mainCubeMesh;

	/// <summary>
	/// A scratch sprite that receives the unit sprite so its texture, shader and pivot can be read
	/// when building the cut-in copy.
	/// </summary>
	[SerializeField]
	private UISprite tmpSprite;

	/// <summary>
	/// Both are found by name in Awake, turned off for the whole sequence and turned back on in
	/// toResult.
	/// </summary>
	private Camera ACamera;
	private Camera MainCamera;

	/// <summary>
	/// Found in initGeneralAnimation, hidden until toResult shows it again at the end.
	/// </summary>
	private GameObject GachaResult;

	private int _GachaType			= GACHA_TYPE_UNIT;
	/// <summary>
	/// Holds UserUnitModel entries for unit gachas and MasterItemModel entries otherwise. Every
	/// coroutine casts according to _GachaType, so the list contents and the type must agree.
	/// </summary>
	private List<object> _RewardList = new List<object>();
	/// <summary>
	/// Holds the same object references as _RewardList, so Contains matches by reference.
	/// </summary>
	private List<object> _isCutinList = new List<object>();
	/// <summary>
	/// showInfo shows the NEW badge when a unit's masterUnitId appears in this list.
	/// </summary>
	private List<int> _newIdList = new List<int>(); //ガチャ実行前のunitId
	private rotate _rotate;
	/// <summary>
	/// The highest rarity among the rewards, starting at 1. generalAnimation uses it to decide
	/// whether the fake effect may play.
	/// </summary>
	private int _MaxRarity 			= 1;
	/// <summary>
	/// Holds the voice send flag from before the sequence. StartInit forces the flag on and
	/// toResult restores it.
	/// </summary>
	private bool saveSendSe;
	/// <summary>
	/// Cleared for each reward in lottelyAnimation and possibly set in lottelyAnimationCommon.
	/// Every later speed change for that reward reads it.
	/// </summary>
	private bool isRotateReverse;

	/// <summary>
	/// Every call to wait overwrites these two fields, so the countdown always belongs to the most
	/// recent wait.
	/// </summary>
	private float _waitTime 		= 0f;
	private float _currentWaitTime 	= 0f;

	/// <summary>
	/// _isSkip only becomes true through a tap while _isEnableSkip is true. The coroutines clear
	/// both flags between phases so a skip never carries over into the next phase.
	/// </summary>
	private bool _isSkip 			= false;
	private bool _isEnableSkip 		= false;

	/// <summary>
	/// The cut-in texture copied most recently. setSprite destroys the old one before replacing it.
	/// </summary>
	private Texture2D _cutinTex;


	/// <summary>
	/// ガチャ演出用のセットアップ情報
	/// </summary>
	public class GachaExecuteSceneDataPack : SceneDataPack
	{
		/// <summary>
		/// The name of the scene that was active when the pack was built.
		/// </summary>
		private readonly string _prevGameScenes;

		public override string PreviousGameScene 
		{
			get { return _prevGameScenes; }
		}

		/// <summary>
		/// No additive scenes are reported for the return trip.
		/// </summary>
		public override string[] PreviousAdditiveScene
		{
			get { return null; }
		}

		/// <summary>
		/// Reads the active scene when the pack is built, so the pack must be created before the
		/// gacha scene loads. StartInit iterates UserUnitIds for unit gachas and Rewards for any
		/// other type, so the list that matches the type must not be null. GachaEffectTypes is read
		/// by position alongside the rewards.
		/// </summary>
		public GachaExecuteSceneDataPack(int gachaId, int gatyaType, int count, List<int> newIdList, List<GameRewardModel> rewards = null, List<int> userUnitIds = null, List<int> gachaEffectTypes = null)
		{
			_prevGameScenes = SceneManager.GetActiveScene().name;
			Rewards = rewards;
			UserUnitIds = userUnitIds;
			GachaEffectTypes = gachaEffectTypes;
			GachaType = gatyaType;
			GachaId = gachaId;
			Count = count;
			NewIdList = newIdList;
		}

		public List<GameRewardModel> Rewards { get; set; }
		public List<int> UserUnitIds { get; set; }
		public List<int> GachaEffectTypes { get; set; }
		public int GachaType { get; set; }
		public int GachaId { get; set; }
		public int Count { get; set; }
		public List<int> NewIdList { get; set; }
	}

	/// <summary>
	/// Both camera objects must exist under these names. GameObject.Find returns null otherwise,
	/// and the GetComponent call would then throw.
	/// </summary>
	protected override void Awake() {
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;

		ACamera = GameObject.Find("ACamera").GetComponent<Camera>();
		MainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();

		MainCamera.enabled = false;
		ACamera.enabled = false;

		_State = STATE.INIT_GENERAL_ANIMATION;
	}

	protected override void StartInit() {
		base.StartInit();
		// The cast uses as, so if the previous scene left any other data pack, pack becomes null
		// and the next line throws.
		GachaExecuteSceneDataPack pack = Transition.SceneLoader.PreviousSceneData as GachaExecuteSceneDataPack;
		_GachaType = pack.GachaType;
		_newIdList = pack.NewIdList;
		_MaxRarity = 1;
		// The highest rarity is tracked while the rewards are collected. For example, units of
		// rarity 2, 5 and 3 give _MaxRarity = 5.
		if(_GachaType == GACHA_TYPE_UNIT){
			foreach (int userUnitId in pack.UserUnitIds)
			{
				UserUnitModel userUnitModel = UserUnitModel.FindId(userUnitId);
				_RewardList.Add(userUnitModel);
				if(userUnitModel.rare > _MaxRarity){
					_MaxRarity = userUnitModel.rare;
				}
			}
		}else{
			foreach (GameRewardModel gameRewardModel in pack.Rewards)
			{
				MasterItemModel masterItemModel = gameRewardModel.Item;
				_RewardList.Add(masterItemModel);
				if(masterItemModel.rare > _MaxRarity){
					_MaxRarity = gameRewardModel.Rare;
				}
			}
		}

		// A reward joins the cut-in list when the effect type at its position in GachaEffectTypes
		// is 1.
		int index = 0;
		foreach (object item in _RewardList)
		{
			if(CustomList.GetAt<int>(pack.GachaEffectTypes, index) == 1){
				_isCutinList.Add(item);
			}
			index++;
		}

		GameCore.instance.ActiveClick(true);
		SoundManager.Instance.PlayBGM(112);
		// Saved before the flag is forced on so that toResult can put the previous value back.
		saveSendSe = SoundManager.Instance.isVoiceSendSe;
		SoundManager.Instance.isVoiceSendSe = true;
	}
	
	/// <summary>
	/// The state case runs first and then checkInput, every frame, so the skip button works in
	/// every state.
	/// </summary>
	void Update() {
		switch(_State){
			case STATE.INIT_GENERAL_ANIMATION:		// 共通演出の初期化
				initGeneralAnimation();
			break;

			case STATE.WAIT_GENERAL_ANIMATION:		// 共通演出のタッチ待ち
				waitGeneralAnimation();
			break;

			case STATE.GENERAL_ANIMATION:			// 共通演出
			break;

			case STATE.INIT_LOTTELY_ANIMATION:		// 抽選演出の初期化
				initLottelyAnimation();
			break;

			case STATE.LOTTELY_ANIMATION:			// 抽選演出
			break;

			case STATE.RESULT:						// 結果
				// Started by name like the other sequence coroutines. Moving straight to
				// INIT_RESULT stops the next frame from starting it a second time.
				StartCoroutine("toResult");
				_State = STATE.INIT_RESULT;
			break;
		}

		checkInput();
		
		// Sets the localized text of the "get" label on the name plate each frame.
		UnityEngine.UI.Text plateNameGettext = CustomGameObject.FindChild(plateName.gameObject,"name_plate_text_get").GetComponent<UnityEngine.UI.Text>();
		if(plateNameGettext){
			plateNameGettext.text = Localization.Get("Gacha_Get", true);
		}
	}

	private void playSE(int seno, bool isLoop = false) {
		SoundManager.Instance.PlaySE(seno, isLoop);
	}

	/// <summary>
	/// Casts a ray through the tap position from gachaUiCamera against 3D colliders and acts on the
	/// name of the object it hits. "btn_skip" jumps to RESULT from any state. "skip_animation" only
	/// sets _isSkip while skipping is enabled and otherwise leaves it unchanged.
	/// </summary>
	private void checkInput(){
		bool pushDown = Input.GetMouseButtonDown(0);
		if (pushDown) {
			Ray ray = new Ray();
			RaycastHit hit = new RaycastHit();
			ray = gachaUiCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity)){
				if (hit.collider.gameObject.name == "btn_skip"){
					_State = STATE.RESULT;
				}else if (hit.collider.gameObject.name == "skip_animation"){
					_isSkip = _isEnableSkip ? true : _isSkip;
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame until an active object named GachaNewResultEx is found, since
	/// GameObject.Find only returns active objects. _rotate is fetched here, so no speed change can
	/// happen before this step has succeeded.
	/// </summary>
	private void initGeneralAnimation(){
		setCubeMainColor(COLOR_LIGHTBLUE);
		setActiveAnimObj(cubeMain, true);
		GachaResult = GameObject.Find("GachaNewResultEx");
		if(GachaResult != null){
			effectBlack.SetActive(false);
			GachaResult.SetActive(false);
			bgEffect1.SetActive(false);
			btnTouch.SetActive(true);
			btnAllSkip.SetActive(false);
			effectBlackFilm.SetActive(true);
			_rotate = bgMain.GetComponent<rotate>();
			_isEnableSkip = false;
			_State = STATE.WAIT_GENERAL_ANIMATION;
		}
	}
	
	/// <summary>
	/// The first tap after setup starts the common animation. In that same frame the tap also
	/// passes through checkInput.
	/// </summary>
	private void waitGeneralAnimation(){
		bool pushDown = Input.GetMouseButtonDown(0);
		if (pushDown) {
			StartCoroutine("generalAnimation");
			_State = STATE.GENERAL_ANIMATION;
		}
	}

	private void initLottelyAnimation(){
		StartCoroutine("lottelyAnimation");
		_State = STATE.LOTTELY_ANIMATION;
	}
	
	/// <summary>
	/// Plays the touch animation and waits about one second. For a high maximum rarity (units 4 or
	/// more, items 5 or more) it may play the fake effect, then hands over to the lottery state.
	/// </summary>
	private IEnumerator generalAnimation(){
		Animation anim = btnTouch.GetComponent<Animation>();
		anim.Play("touch");
		SoundManager.Instance.StopSE();
		playSE(206, false);
		yield return StartCoroutine(wait(0.5f));
		btnTouch.SetActive(false);
		yield return StartCoroutine(wait(0.5f));
		effectBlack.SetActive(true);
		bgEffect2.SetActive(false);
		//ニセかめはめ波
		if((_GachaType == GACHA_TYPE_UNIT && _MaxRarity >= 4) || (_GachaType == GACHA_TYPE_ITEM && _MaxRarity >= 5)){
			if (UnityEngine.Random.Range(0.0f, 100.0f) <= RATE_FAKE)
			{
				extKumaho.GetComponent<Animation>().Play("gacha_kumaho");
			}
		}
		_State = STATE.INIT_LOTTELY_ANIMATION;
		yield return null;
	}

	/// <summary>
	/// Handles each reward in list order. It resets the reverse flag and the speed, plays the
	/// common lead-in and loads the sprites, then picks a lottery coroutine and a reveal coroutine
	/// by rarity. Afterwards the cube returns to its idle look. With an empty list it goes straight
	/// to RESULT.
	/// </summary>
	private IEnumerator lottelyAnimation(){
		btnAllSkip.SetActive(true);
		foreach (object obj in _RewardList)
		{
			cubeEffectNormal.SetActive(false);
			isRotateReverse = false;
			changeRotateRowSpeed();
			int rare = 1;
			if(_GachaType == GACHA_TYPE_UNIT){
				UserUnitModel userUnitModel = (UserUnitModel)obj;
				rare = userUnitModel.rare;
			}else{
				MasterItemModel masterItemModel = (MasterItemModel)obj;
				rare = masterItemModel.rare;
			}
			// Starting coroutines by name is what lets the StopCoroutine(string) calls in toResult
			// halt them, because that overload only stops coroutines started with the same name.
			yield return StartCoroutine("lottelyAnimationCommon", obj);
			setSprite(obj);
			// Rarity tiers: units of rarity 1–2 get the normal path, 3 the rare path and 4 or more
			// the special path. Items of rarity 1–2 get the normal path, 3–4 the rare path and 5
			// or more the special path.
			if(rare >= 3){
				if((rare >= 4 && _GachaType == GACHA_TYPE_UNIT) || (rare >= 5 && _GachaType == GACHA_TYPE_ITEM)){
					yield return StartCoroutine("lottelyAnimationRare", obj);
					// Clears the skip flags after the lottery so that a tap made during it does
					// not cut the reveal short.
					_isSkip = false;
					_isEnableSkip = false;
					changeRotateRowSpeed();
					bgEffect1.SetActive(true);
					bgEffect2.SetActive(true);
					yield return StartCoroutine("unitAnimationSp", obj);
					bgEffect1.SetActive(false);
					bgEffect2.SetActive(false);
				}else{
					yield return StartCoroutine("lottelyAnimationRare", obj);
					_isSkip = false;
					_isEnableSkip = false;
					changeRotateRowSpeed();
					bgEffect2.SetActive(true);
					yield return StartCoroutine("unitAnimationRare", obj);
					bgEffect2.SetActive(false);
				}
			}else{
				yield return StartCoroutine("lottelyAnimationNormal", obj);
				_isSkip = false;
				_isEnableSkip = false;
				changeRotateRowSpeed();
				yield return StartCoroutine("unitAnimationNormal", obj);
			}
			_isSkip = false;
			_isEnableSkip = false;
			effectNormalParticle.SetActive(false);
			effectBlack.SetActive(true);
			changeRotateRowSpeed();
			cubeMain.SetActive(true);
			// Sets every child of the cube back to unit scale so the next reward starts from the
			// same size.
			GameObject[] childlen = CustomGameObject.GetChildren(cubeMain, true);
			foreach (GameObject obj1 in childlen)
			{
				obj1.transform.localScale = Vector3.one;
			}
			setCubeMainColor(COLOR_LIGHTBLUE);
			effectWhite.SetActive(false);
		}
		_State = STATE.RESULT;
		
		yield return null;
	}

	/// <summary>
	/// For a high-rarity reward there is a 10% chance of reverse spin. It takes effect from the
	/// mid-speed change onward and lasts until lottelyAnimation clears it for the next reward.
	/// Skipping is enabled here, so these 0.8-second waits can be cut short.
	/// </summary>
	private IEnumerator lottelyAnimationCommon(object obj){
		int rare = 1;
		if(_GachaType == GACHA_TYPE_UNIT){
			UserUnitModel userUnitModel = (UserUnitModel)obj;
			rare = userUnitModel.rare;
		}else{
			MasterItemModel masterItemModel = (MasterItemModel)obj;
			rare = masterItemModel.rare;
		}
		playSE(205);
		if((rare >= 4 && _GachaType == GACHA_TYPE_UNIT) || (rare >= 5 && _GachaType == GACHA_TYPE_ITEM)){
			if (UnityEngine.Random.Range(0.0f, 100.0f) <= RATE_FAKE_REVERSE)
			{
				isRotateReverse = true;
			}
		}
		effectBlack.SetActive(true);
		setActiveAnimObj(cubeMain, true);
		_isEnableSkip = true;
		yield return StartCoroutine(wait(0.8f));
		changeRotateMidSpeed();
		yield return StartCoroutine(wait(0.8f));
	}

	/// <summary>
	/// Converge, then a burst with the cube scaling out at high speed, followed by a one-second
	/// hold, all in light blue.
	/// </summary>
	private IEnumerator lottelyAnimationNormal(object obj){
		playParticle(cubeEffectConverge, COLOR_LIGHTBLUE, COLOR_LIGHTBLUE);
		yield return StartCoroutine(wait(0.5f));
		playSE(202);
		changeRotateHighSpeed();
		cubeMain.GetComponent<Animation>().Play("cube_scale_out_mid");
		playParticle(cubeEffectBurst, COLOR_LIGHTBLUE, COLOR_LIGHTBLUE);
		playParticle(cubeEffectNormal, COLOR_LIGHTBLUE, COLOR_LIGHTBLUE);
		yield return StartCoroutine(wait(1));
		playSE(201);
	}

	/// <summary>
	/// Opens like the normal lottery with a two-second hold, moves to a yellow stage, then
	/// escalates according to an effect rank.
	/// </summary>
	private IEnumerator lottelyAnimationRare(object obj){
		playParticle(cubeEffectConverge, COLOR_LIGHTBLUE, COLOR_LIGHTBLUE);
		yield return StartCoroutine(wait(0.5f));
		playSE(202);
		changeRotateHighSpeed();
		cubeMain.GetComponent<Animation>().Play("cube_scale_out_mid");
		playParticle(cubeEffectBurst, COLOR_LIGHTBLUE, COLOR_LIGHTBLUE);
		playParticle(cubeEffectNormal, COLOR_LIGHTBLUE, COLOR_LIGHTBLUE);
		yield return StartCoroutine(wait(2));

		// The effect rank is the unit's rarity for units. For items it is 5 only when the item has
		// category 4 and rarity 5 or more, and 3 otherwise, so other rarity-5 items take the
		// yellow-only branch.
		int rare = 1;
		if(_GachaType == GACHA_TYPE_UNIT){
			UserUnitModel userUnitModel = (UserUnitModel)obj;
			rare = userUnitModel.rare;
		}else{
			MasterItemModel masterItemModel = (MasterItemModel)obj;
			rare = masterItemModel.category == 4 && masterItemModel.rare >= 5 ? 5 : 3;
		}

		playParticle(cubeEffectConverge, COLOR_YELLOW, COLOR_YELLOW);
		yield return StartCoroutine(wait(0.5f));
		changeRotateHighSpeed();
		playSE(202);
		setCubeMainColor(COLOR_YELLOW);
		cubeMain.GetComponent<Animation>().Play("cube_scale_out");
		bgEffect2.SetActive(true);
		effectNormalParticle.SetActive(true);
		// 演出効果ランク
		if (rare >= 4){
			playParticle(cubeEffectBurst, COLOR_YELLOW, COLOR_YELLOW);
			playParticle(cubeEffectNormal, COLOR_YELLOW, COLOR_YELLOW);
			float[] rate = { 5f, 20f };
			for (int i = 0; i < 3; i++)
			{
				if (i == 2){
					yield return StartCoroutine(wait(2));
				}else{
					yield return StartCoroutine(wait(1));
				}
				
				if (i == 2 || UnityEngine.Random.Range(0.0f, 100.0f) <= rate[i])
				{
					playParticle(cubeEffectConverge, COLOR_RED, COLOR_RED);
					yield return StartCoroutine(wait(0.5f));
					cubeMain.GetComponent<Animation>().Play("cube_scale_out");
					bgEffect1.SetActive(true);
					playSE(202);
					playParticle(cubeEffectBurst, COLOR_RED, COLOR_RED);
					setCubeMainColor(COLOR_RED);
					playParticle(cubeEffectNormal, COLOR_RED, COLOR_RED);
					break;
				}
				else
				{
					playParticle(cubeEffectConverge, COLOR_YELLOW, COLOR_YELLOW);
					yield return StartCoroutine(wait(0.5f));
					cubeMain.GetComponent<Animation>().Play("cube_scale_out");
					playSE(202);
				}
			}
		}
		else
		{
			playParticle(cubeEffectBurst, COLOR_YELLOW, COLOR_YELLOW);
			playParticle(cubeEffectNormal, COLOR_YELLOW, COLOR_YELLOW);
			// Two rounds. A rate of 100 always passes because Random.Range(0, 100) never exceeds
			// 100, and the second round passes 5% of the time. Each extra yellow pulse adds 1.5
			// seconds.
			float[] rate = {100, 5f };
			for (int i = 0; i < 2; i++)
			{
				if (UnityEngine.Random.Range(0.0f, 100.0f) <= rate[i])
				{
					yield return StartCoroutine(wait(1));
					playParticle(cubeEffectConverge, COLOR_YELLOW, COLOR_YELLOW);
					yield return StartCoroutine(wait(0.5f));
					playParticle(cubeEffectBurst, COLOR_YELLOW, COLOR_YELLOW);
					cubeMain.GetComponent<Animation>().Play("cube_scale_out");
					playSE(202);
				}
			}
		}
		// Ends at maximum spin with the black film shown, then runs the cut-in step.
		yield return StartCoroutine(wait(1));
		changeRotateMaxSpeed();
		effectBlackFilm.SetActive(true);
		playSE(201);
		yield return StartCoroutine(lottelyAnimationSP(obj));
	}
	
	/// <summary>
	/// Only unit rewards in the cut-in list get this: flashes, a white screen, the cube hidden, the
	/// cut-in animation and the unit's voice. For any other reward it returns after one frame.
	/// </summary>
	private IEnumerator lottelyAnimationSP(object obj){
		if(_GachaType == GACHA_TYPE_UNIT && _isCutinList.Contains(obj)){
			UserUnitModel userUnitModel = (UserUnitModel)obj;
			cubeEffectNormal.SetActive(false);
			effectBlack.SetActive(true);
			// effectImpactFlash must have at least two children, because indices 0 and 1 are used.
			CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(true);
			CustomGameObject.GetChildren(effectImpactFlash, true)[1].SetActive(true);
			playSE(207);
			yield return StartCoroutine(wait(0.3f));
			effectWhite.SetActive(true);
			yield return StartCoroutine(wait(0.3f));
			CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(false);
			CustomGameObject.GetChildren(effectImpactFlash, true)[1].SetActive(false);
			cubeMain.SetActive(false);
			unitCutin.SetActive(true);
			unitCutin.GetComponent<Animation>().Play();
			yield return StartCoroutine(wait(1));
			MasterUnitVoiceModels.Instance.PlayVoice(userUnitModel.masterUnitId, 1);
			effectWhite.SetActive(false);

			yield return StartCoroutine(wait(2));
			effectBlack.SetActive(false);
		}
		yield return null;
	}

	/// <summary>
	/// Flash, white screen, then the unit doll appears and its info is shown, followed by a
	/// 2.5-second hold that can be skipped.
	/// </summary>
	private IEnumerator unitAnimationNormal(object obj){
		CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(true);
		yield return StartCoroutine(wait(0.3f));
		effectBlack.SetActive(false);
		setActiveAnimObj(cubeMain, false);
		cubeEffectNormal.SetActive(false);
		cubeEffectConverge.SetActive(false);
		effectWhite.SetActive(true);
		unitParent.SetActive(true);
		unitDollParent.SetActive(true);
		yield return StartCoroutine(wait(0.5f));
		effectWhite.SetActive(false);
		CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(false);
		unitDollParent.GetComponent<Animation>().Play("unit_loop");

		yield return StartCoroutine("showInfo", obj);
		// showInfo clears _isEnableSkip when it ends, so skipping is turned back on here for the
		// hold.
		_isEnableSkip = true;
		yield return StartCoroutine(wait(2.5f));
		unitParent.SetActive(false);
		unitDollParent.SetActive(false);
		plateName.SetActive(false);
	}

	/// <summary>
	/// Only rare-tier rewards arrive here, which means units of rarity 3 and items of rarity 3–4. A
	/// unit or a rarity-3 item holds for 3.5 seconds, and a rarity-4 item holds for 5 seconds.
	/// </summary>
	private IEnumerator unitAnimationRare(object obj){
		int rare = 1;
		if(_GachaType == GACHA_TYPE_UNIT){
			UserUnitModel userUnitModel = (UserUnitModel)obj;
			rare = userUnitModel.rare;
		}else{
			MasterItemModel masterItemModel = (MasterItemModel)obj;
			rare = masterItemModel.rare;
		}
		CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(true);
		CustomGameObject.GetChildren(effectImpactFlash, true)[1].SetActive(true);
		yield return StartCoroutine(wait(0.3f));
		effectWhite.SetActive(true);
		unitParent.SetActive(true);
		unitDollParent.SetActive(true);
		changeRotateRowSpeed();
		effectBlack.SetActive(false);
		setActiveAnimObj(cubeMain, false);
		cubeEffectNormal.SetActive(false);
		cubeEffectConverge.SetActive(false);
		CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(false);
		CustomGameObject.GetChildren(effectImpactFlash, true)[1].SetActive(false);
		yield return StartCoroutine(wait(0.5f));
		effectWhite.SetActive(false);
		unitDollParent.GetComponent<Animation>().Play("unit_loop");
		yield return StartCoroutine("showInfo", obj);
		_isEnableSkip = true;
		if(rare >= 4){
			yield return StartCoroutine(wait(5f));
		}else{
			yield return StartCoroutine(wait(3.5f));
		}
		unitParent.SetActive(false);
		unitDollParent.SetActive(false);
		plateName.SetActive(false);
	}

	/// <summary>
	/// Reveal for the special tier: it hides any cut-in, shows the doll after a white flash and
	/// holds for 5 seconds.
	/// </summary>
	private IEnumerator unitAnimationSp(object obj){
		CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(true);
		CustomGameObject.GetChildren(effectImpactFlash, true)[1].SetActive(true);
		yield return StartCoroutine(wait(0.3f));
		playSE(209);
		CustomGameObject.GetChildren(effectImpactFlash, true)[0].SetActive(false);
		CustomGameObject.GetChildren(effectImpactFlash, true)[1].SetActive(false);
		unitCutin.SetActive(false);
		effectWhite.SetActive(true);
		changeRotateRowSpeed();
		effectBlack.SetActive(false);
		setActiveAnimObj(cubeMain, false);
		cubeEffectNormal.SetActive(false);
		cubeEffectConverge.SetActive(false);
		yield return StartCoroutine(wait(0.3f));
		unitParent.SetActive(true);
		unitDollParent.SetActive(true);
		yield return StartCoroutine(wait(0.5f));
		effectWhite.SetActive(false);
		unitDollParent.GetComponent<Animation>().Play("unit_loop");
		yield return StartCoroutine("showInfo", obj);
		_isEnableSkip = true;
		yield return StartCoroutine(wait(5f));
		unitParent.SetActive(false);
		unitDollParent.SetActive(false);
		plateName.SetActive(false);
	}

	/// <summary>
	/// Opens the extra-reward window when rewards are pending, then replaces the list with an empty
	/// one so the window appears only once.
	/// </summary>
	private void CheckShowGachaExtra()
	{
		if (GameValue.gachaExtra != null && !CustomList.IsEmpty(GameValue.gachaExtra))
		{
			GachaExtraWindowAction.Create(GameCore.instance.Main, 5000, GameValue.gachaExtra);
			GameValue.gachaExtra = new List<GameRewardModel>();
		}
	}

	/// <summary>
	/// Sets the name plate, shows rarity stars one by one and shows the NEW badge for units whose
	/// master id is in _newIdList.
	/// </summary>
	private IEnumerator showInfo(object obj){
		int rare = 1;
		if(_GachaType == GACHA_TYPE_UNIT){
			UserUnitModel userUnitModel = (UserUnitModel)obj;
			rare = userUnitModel.rare;
			plateNameText.text = userUnitModel.name;
		}else{
			MasterItemModel masterItemModel = (MasterItemModel)obj;
			rare = masterItemModel.rare;
			plateNameText.text = masterItemModel.name;
		}
		// This delay is not routed through wait, so a skip cannot shorten it.
		yield return new WaitForSecondsRealtime(0.1f);
		_isEnableSkip = true;
		for (int i = 0; i < unitRarityList.Length; i++)
		{
			if(i+1 <= rare){
				// Centres the stars 0.55 apart. For rare = 3 the x positions are -0.55, 0 and
				// 0.55. If rare is larger than the list length, every entry is shown.
				unitRarityList[i].transform.localPosition =  new Vector3(((rare - 1) / 2f) * -0.55f + 0.55f * i, 0f, -1f);
				unitRarityList[i].SetActive(true);
				playSE(200);
				yield return StartCoroutine(wait(0.2f));
			}else{
				unitRarityList[i].SetActive(false);
			}
		}
		playSE(203);
		plateName.SetActive(true);
		yield return StartCoroutine(wait(0.7f));
		if(_GachaType == GACHA_TYPE_UNIT){
			UserUnitModel userUnitModel = (UserUnitModel)obj;
			if(_newIdList.FindAll(x => {return x == userUnitModel.masterUnitId; }).Count > 0){
				unitNew.SetActive(true);
				playSE(204);
				yield return StartCoroutine(wait(0.2f));
			}else{
				unitNew.SetActive(false);
			}
		}else{
			unitNew.SetActive(false);
		}

		// Leaves both flags cleared, so the hold that follows is not skippable until the caller
		// enables skipping again.
		_isEnableSkip = false;
		_isSkip = false;
		yield return null;
	}

	/// <summary>
	/// Counts 0.1-second realtime steps, which are unaffected by Time.timeScale, until the total
	/// reaches waitTime. For example, wait(0.5f) takes about five steps, and the rounding of 0.1f
	/// may add one more. A pending skip ends the wait at once and stops the voice.
	/// </summary>
	private IEnumerator wait(float waitTime) {
		_waitTime = waitTime;
		_currentWaitTime = 0f;
		while (true) {
			if (_isEnableSkip && _isSkip) {
				SoundManager.Instance.StopVoice();
				break;
			}
			if (_currentWaitTime >= _waitTime) {
				break;
			}
			_currentWaitTime += 0.1f;
			yield return new WaitForSecondsRealtime(0.1f);
		}
	}

	/// <summary>
	/// Sets the flag without checking _isEnableSkip, but wait still ignores it while skipping is
	/// disabled.
	/// </summary>
	private void skip(){
		_isSkip = true;
	}

	/// <summary>
	/// Units load their atlas through CacheTextureManager, put the sprite on tmpSprite, the doll
	/// and the flush sprite, and scale the doll by 1.5. Cut-in units also get a copied texture.
	/// Items use ChangeSprite at a fixed size and scale 1.
	/// </summary>
	private void setSprite(object obj){
		INGUIAtlas atlas = null;
		int rare = 1;
		float scale = 1f; 
		if(_GachaType == GACHA_TYPE_UNIT){
			UserUnitModel userUnitModel = obj as UserUnitModel;
			atlas = SingletonMonoBehaviour<CacheTextureManager>.Instance.CreateUIAtlas(userUnitModel.masterUnit.GetFullAtlasKey(), false);

			tmpSprite.atlas = atlas;
			tmpSprite.spriteName = GameUIDefine.UnitFullSpriteKey(userUnitModel.imageId);
			tmpSprite.MakePixelPerfect();

			unitDoll.GetComponent<UISprite>().atlas = atlas;
			unitDoll.GetComponent<UISprite>().spriteName = GameUIDefine.UnitFullSpriteKey(userUnitModel.imageId);
			unitDoll.GetComponent<UISprite>().MakePixelPerfect();
			
			unitFlush.GetComponent<UISprite>().atlas = atlas;
			unitFlush.GetComponent<UISprite>().spriteName =  GameUIDefine.UnitFullSpriteKey(userUnitModel.imageId);
			unitFlush.GetComponent<UISprite>().MakePixelPerfect();

			scale = 1.5f;

			// CutinMaterial src texture作成
			if(_isCutinList.Contains(obj)){
				string shader = tmpSprite.material.shader.name;
				int width = atlas.GetSprite(tmpSprite.spriteName).width;
				int height = atlas.GetSprite(tmpSprite.spriteName).height;
				// If the shader name contains "Masked", the copy is made in RGB24; otherwise
				// RGBA32 keeps the alpha channel.
				TextureFormat format = Regex.IsMatch(shader, ".*Masked.*") ? TextureFormat.RGB24 : TextureFormat.RGBA32;
				Texture2D copyTex = new Texture2D(tmpSprite.mainTexture.width, tmpSprite.mainTexture.height, format, false);
				// ReadPixels reads from RenderTexture.active, so the atlas is blitted into a
				// temporary target, made active, read, and then the previous active target is
				// restored and the temporary one released.
				RenderTexture bkRT = RenderTexture.active;
				RenderTexture dstRT = new RenderTexture(tmpSprite.mainTexture.width, tmpSprite.mainTexture.height, 32);

				Graphics.Blit(tmpSprite.mainTexture, dstRT);
				RenderTexture.active = dstRT;
				copyTex.ReadPixels(new Rect(0f, 0f, tmpSprite.mainTexture.width, tmpSprite.mainTexture.height), 0, 0);
				copyTex.Apply();
				copyTex.filterMode = FilterMode.Bilinear;
				RenderTexture.active = bkRT;
				dstRT.Release();
				Destroy(dstRT);
				// Keeps only one copied texture alive at a time.
				if(_cutinTex != null){
					Destroy(_cutinTex);
				}
				_cutinTex = copyTex;
				Sprite sprite = Sprite.Create(copyTex, new Rect(0, 0, width, height), tmpSprite.pivotOffset);
				sprite.name = tmpSprite.spriteName;

				SpriteRenderer sr = unitCutin.GetComponentInChildren<SpriteRenderer>(true);
				if(sr != null){
					sr.material.shader = Shader.Find(shader);
					sr.material.SetTexture("_Mask", atlas.spriteMaterial.GetTexture("_Mask"));
					sr.sprite = sprite;
				}
				unitCutin.transform.localScale = new Vector3(scale, scale, 1f);
			}
			rare = userUnitModel.rare;
		}else{
			MasterItemModel masterItemModel = obj as MasterItemModel;
			UISprite uit = unitDoll.GetComponent<UISprite>();
			UISprite uif = unitFlush.GetComponent<UISprite>();
			masterItemModel.ChangeSprite(uit);
			masterItemModel.ChangeSprite(uif);

			uit.width = GACHA_ITEM_SIZE;
			uit.height = GACHA_ITEM_SIZE;
			uif.width = GACHA_ITEM_SIZE;
			uif.height = GACHA_ITEM_SIZE;
		}
		unitDollParent.transform.localScale = new Vector3(scale, scale, 1f);
		unitDollParent.transform.localPosition = new Vector3(0f, 65f, 0f);

		ParticleSystem.MainModule main0 = unitBackEffects[0].main;
		ParticleSystem.MainModule main1 = unitBackEffects[1].main;
		Color color1;
		Color color2;
		// rare is only set in the unit branch, so items always get white back effects at normal
		// scale. Units of rarity 3 or more get yellow effects at 1.3 scale.
		if(rare <= 2){
			ColorUtility.TryParseHtmlString(COLOR_WHITE, out color1);
			ColorUtility.TryParseHtmlString(COLOR_WHITE, out color2);
			unitBackEffects[0].gameObject.transform.localScale = Vector3.one;
			unitBackEffects[1].gameObject.transform.localScale = Vector3.one;
		}else{
			ColorUtility.TryParseHtmlString(COLOR_YELLOW, out color1);
			ColorUtility.TryParseHtmlString(COLOR_YELLOW, out color2);
			unitBackEffects[0].gameObject.transform.localScale = Vector3.one * 1.3f;
			unitBackEffects[1].gameObject.transform.localScale = Vector3.one * 1.3f;
		}
		main0.startColor = color1;
		main1.startColor = color2;
		// Hides the stars and the NEW badge so showInfo can reveal them in order.
		for (int i = 0; i < unitRarityList.Length; i++)
		{
			unitRarityList[i].SetActive(false);
		}
		unitNew.SetActive(false);
	}

	/// <summary>
	/// Stops the named sequence coroutines, hides every effect and button, stops sound, and shows a
	/// white screen for about one second. It then re-enables the cameras, restores the voice flag,
	/// shows the result object, checks for extra rewards and sets END.
	/// </summary>
	private IEnumerator toResult(){
		effectWhite.SetActive(true);
		StopCoroutine("generalAnimation");
		StopCoroutine("lottelyAnimation");
		StopCoroutine("lottelyAnimationCommon");
		StopCoroutine("lottelyAnimationNormal");
		StopCoroutine("lottelyAnimationRare");
		StopCoroutine("unitAnimationNormal");
		StopCoroutine("unitAnimationRare");
		StopCoroutine("unitAnimationSp");
		StopCoroutine("showInfo");
		changeRotateRowSpeed();
		cubeMain.SetActive(false);
		effectBlack.SetActive(true);
		bgEffect1.SetActive(false);
		bgEffect2.SetActive(false);
		unitParent.SetActive(false);
		unitDollParent.SetActive(false);
		setActiveAnimObj(cubeMain, false);
		cubeEffectNormal.SetActive(false);
		cubeEffectBurst.SetActive(false);
		cubeEffectConverge.SetActive(false);
		cubeEffectBlow.SetActive(false);
		effectImpactFlash.SetActive(false);
		
		btnAllSkip.SetActive(false);
		btnSkip.SetActive(false);
		btnTouch.SetActive(false);
		plateName.SetActive(false);
		unitCutin.SetActive(false);
		extKumaho.SetActive(false);
		effectNormalParticle.SetActive(false);

		SoundManager.Instance.StopSE();
		SoundManager.Instance.StopVoice();
		yield return StartCoroutine(wait(1f));
		effectWhite.SetActive(false);

		// These were disabled in Awake for the length of the sequence.
		MainCamera.enabled = true;
		ACamera.enabled = true;

		SoundManager.Instance.isVoiceSendSe = saveSendSe;
		GachaResult.SetActive(true);
		yield return new WaitForSecondsRealtime(0.1f);

		CheckShowGachaExtra();
		GameCore.instance.ActiveClick(true);
		_State = STATE.END;
	}

	/// <summary>
	/// Writes all three speeds of the rotate component at once. When reversed they become negative,
	/// for example the high tier gives -15, -10 and -12.
	/// </summary>
	private void changeRotateRowSpeed(){
		_rotate.r_speed = isRotateReverse ? -DEF_SPEED_CUBE : DEF_SPEED_CUBE;
		_rotate.speed00 = isRotateReverse ? -DEF_SPEED_BG1 : DEF_SPEED_BG1;
		_rotate.speed01 = isRotateReverse ? -DEF_SPEED_BG2 : DEF_SPEED_BG2;
	}
	private void changeRotateMidSpeed(){
		_rotate.r_speed = isRotateReverse ? -MID_SPEED_CUBE : MID_SPEED_CUBE;
		_rotate.speed00 = isRotateReverse ? -MID_SPEED_BG1 : MID_SPEED_BG1;
		_rotate.speed01 = isRotateReverse ? -MID_SPEED_BG2 : MID_SPEED_BG2;
	}
	private void changeRotateHighSpeed(){
		_rotate.r_speed = isRotateReverse ? -HIGH_SPEED_CUBE : HIGH_SPEED_CUBE;
		_rotate.speed00 = isRotateReverse ? -HIGH_SPEED_BG1 : HIGH_SPEED_BG1;
		_rotate.speed01 = isRotateReverse ? -HIGH_SPEED_BG2 : HIGH_SPEED_BG2;
	}

	/// <summary>
	/// Only the cube goes beyond the high tier (20); the backgrounds keep their high speeds.
	/// </summary>
	private void changeRotateMaxSpeed(){
		_rotate.r_speed = isRotateReverse ? -SP_HIGH_SPEED_CUBE : SP_HIGH_SPEED_CUBE;
		_rotate.speed00 = isRotateReverse ? -HIGH_SPEED_BG1 : HIGH_SPEED_BG1;
		_rotate.speed01 = isRotateReverse ? -HIGH_SPEED_BG2 : HIGH_SPEED_BG2;
	}
	
	/// <summary>
	/// Renderer.material returns this renderer's own material instance, so both colour properties
	/// change only on this cube.
	/// </summary>
	private void setCubeMainColor(string colorHex){
		Color color;
        ColorUtility.TryParseHtmlString(colorHex, out color);
		mainCubeMesh.material.SetColor("_Color", color);
		mainCubeMesh.material.SetColor("_EmissionColor", color);
	}
	
	/// <summary>
	/// Colours the first two children, then activates the parent and plays both child systems. The
	/// object needs at least two children, each with a ParticleSystem and a Renderer.
	/// </summary>
	private void playParticle(GameObject particle, string color1Hex, string color2Hex){
		setParticleColor(particle, 0, color1Hex);
		setParticleColor(particle, 1, color2Hex);
		particle.SetActive(true);
		CustomGameObject.GetChildren(particle, false)[0].GetComponent<ParticleSystem>().Play();
		CustomGameObject.GetChildren(particle, false)[1].GetComponent<ParticleSystem>().Play();
	}

	private void setParticleColor(GameObject particle, int index, string colorHex){
		Color color;
        ColorUtility.TryParseHtmlString(colorHex, out color);
		ParticleSystem child = CustomGameObject.GetChildren(particle, false)[index].GetComponent<ParticleSystem>();
		Renderer renderer = child.gameObject.GetComponent<Renderer>();
		Material material = renderer.material;
		material.SetColor("_Color", color);
		material.SetColor("_EmissionColor", color);
	}

	/// <summary>
	/// Stops the particle system on the child at the given index.
	/// </summary>
	private void stopParticle(GameObject particle, int index){
		CustomGameObject.GetChildren(particle, false)[index].GetComponent<ParticleSystem>().Stop();
	}

    /// <summary>
    /// When hiding, it stops the Animation and clears the curves of its clip before deactivating.
    /// The object must have an Animation with a clip, otherwise this throws.
    /// </summary>
    private void setActiveAnimObj(GameObject obj, bool isActive){
		if(isActive){
			obj.SetActive(true);
		}else{
			Animation anim = obj.GetComponent<Animation>();
			anim.Stop();
			anim.clip.ClearCurves();
			obj.SetActive(false);
		}
	}
}
