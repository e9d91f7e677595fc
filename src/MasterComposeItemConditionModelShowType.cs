/// <summary>
/// ComposeItemConditionModelのShowTypeの定義
/// </summary>
public static class MasterComposeItemConditionModelShowType
{
    /// <summary>
    /// すべて表示
    /// </summary>
    public 
const int ShowAll = 0;
    /// <summary>
    /// アイテムが持つ状態値別で表示
    /// </summary>
    public 
const int ItemCheck = 1;
};
