/*
 * Tracks the stock of one master item with two lists of user item ids: ids that can be used, added
 * by AddPossible, and ids already used, added by AddUse. count is the size difference, and
 * GetSaveUserItemId returns the first possible id not matched by a use. Call SettingId before the
 * first masterItem read, because the looked-up model is cached and a later SettingId does not
 * clear it.
 */
using System.Collections.Generic;

public class GameItemModel
{
    #region Properties
    private MasterItemModel _masterItem;
    public int masterItemId
    {
        get { return this.masterItemId_; }
    }
    public int count
    {
        get
        {
            int _possibleItemCount = this.possibleItemIds.Count;
            int _useItemCount = this.useItemIds.Count;
            // Three possible ids and one use give 2; ids are not compared here, so more uses than
            // possibles make this negative.
            return _possibleItemCount - _useItemCount;
        }
    }
    #endregion

    private System.Collections.Generic.List<int> useItemIds = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<int> possibleItemIds = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Stays -1 until SettingId runs.
    /// </summary>
    private int masterItemId_ = -1;

    #region 保存処理
    /// <summary>
    /// 新しく追加できるユーザーアイテムID
    /// </summary>
    public int GetSaveUserItemId()
    {
        int _num = 0;
        foreach (var _itemId in possibleItemIds) {
            var _isPossible = true;
            // The scan of used ids resumes after the last match, so uses are matched in the order
            // of possible ids: possible [5, 7, 9] and used [5, 7] return 9. When every possible id
            // is matched the result is -1.
            for (int i = _num; i < useItemIds.Count; i++) {
                if (_itemId == useItemIds[i]) {
                    _num = i + 1;
                    _isPossible = false;
                    break;
                }
            }
            if (_isPossible) {
                return _itemId;
            }
        }
        return -1;
    }
    /// <summary>
    /// 使用アイテム
    /// </summary>
    public void AddUse(int userItemId)
    {
        this.useItemIds.Add(userItemId);
    }
    /// <summary>
    /// 不使用アイテム
    /// </summary>
    public void AddPossible(int userItemId)
    {
        this.possibleItemIds.Add(userItemId);
    }
    #endregion

    /// <summary>
    /// 使用する事の出来るマスターアイテムモデル
    /// </summary>
    public MasterItemModel masterItem
    {
        get
        {
            if (_masterItem == null) {
                _masterItem = MasterItemModel.FindId(masterItemId_);
            }
            return _masterItem;
        }
    }
    public void SettingId(int id)
    {
        masterItemId_ = id;
    }
}
