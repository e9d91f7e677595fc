/*
 * Holds one quest master row: its dungeon, enemy, battle count, section and audio and background
 * ids, read from JSON in SetData. MasterDungeon resolves the dungeon id through
 * MasterDungeonModels on first use and caches the result. BattleBg maps the background id to an
 * atlas key through GameUIDefine.
 */
using UnityEngine;

/// <summary>
/// クエストのモデルクラス.
/// </summary>
public class MasterQuestModel : BaseModel
{
	private int               _id               = 0;
	private int               _masterDungeonId  = 0;
	private int               _masterEnemyId    = 0;
	private int               _battleCount      = 0;
	private ushort            _section          = 0;
	private ushort            _bgm              = 0;
	private ushort            _bossBgm          = 0;
	private ushort            _bg               = 0;
	private MasterDungeonModel  _masterDungeon  = null;

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterQuestModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterQuestModel() {}

	/// <summary>
	/// 再設定
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);

		_id              = jsonObject.GetInt("id");
		_masterDungeonId = jsonObject.GetInt("master_dungeon_id");
		_battleCount     = jsonObject.GetInt("battle_count");
		// The ushort casts keep only the low 16 bits in an unchecked context, so a JSON value of
		// 70000 would be stored as 4464.
		_section         = (ushort)jsonObject.GetInt("section");
		_masterEnemyId   = jsonObject.GetInt("master_enemy_id");
		_bgm             = (ushort)jsonObject.GetInt("bgm");
		_bossBgm         = (ushort)jsonObject.GetInt("boss_bgm");
		_bg              = (ushort)jsonObject.GetInt("bg");
	}

	/// <summary>
	/// ゲッタ.
	/// </summary>
	public override int  id              { get { return _id; } }			
	public int           masterDungeonId { get { return _masterDungeonId; } }
	public int           battleCount     { get { return _battleCount; } }			
	public ushort        section         { get { return _section; } }		
	public int           masterEnemyId   { get { return _masterEnemyId; } }	
	public ushort        bg              { get { return _bg; } }			
	public ushort        bgm             { get { return _bgm; } }			
	public ushort        bossBgm         { get { return _bossBgm; } }
	/// <summary>
	/// バトルBGキー名ゲッタ.
	/// </summary>
	public string BattleBg
	{
		get
		{
			return GameUIDefine.BgAtlasKey(_bg);
		}
	}

	/// <summary>
	/// ダンジョンゲッタ.
	/// </summary>
	public MasterDungeonModel    MasterDungeon
	{
		get
		{
			// The lookup runs only while the cache is null, so a failed lookup is retried on every
			// access.
			if (_masterDungeon == null)
			{
				_masterDungeon = MasterDungeonModels.Instance.FindId(this.masterDungeonId);
			}
			return _masterDungeon;
		}
	}

	/// <summary>
	/// 最後に警告を表示判定ゲッタ.
	/// </summary>
	public bool IsLastShowWarning
	{
		get
		{
			// Requires both a positive enemy id and a positive boss BGM id; if either is 0, the
			// result is false.
			return (this.masterEnemyId > 0 && this.bossBgm > 0);
		}
	}
}
