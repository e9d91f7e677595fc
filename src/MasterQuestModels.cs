using UnityEngine;

/// <summary>
/// クエストのモデルコレクションクラス.
/// </summary>
public class MasterQuestModels : Singleton<BaseModels<MasterQuestModel>>
{
}
