/*
 * Defines the four mail list categories used by the mail tabs and classifies a mail into one of
 * them from its tempType. MailListAction uses None (0) to mean no filter.
 */
using UnityEngine;

/// <summary>
/// メールリストタイプ用静的メソッドクラス.
/// </summary>
public static class MailListType
{
    public const int None = 0;
    public const int Unit = 1;
    public const int Item = 2;
    public const int Stone = 3;
    public const int Other = 4;

    /// <summary>
    /// tempType 5 maps to Unit, 1 to Item, and 3 and 4 to Stone. Every other value, including 0 and
    /// 2, maps to Other.
    /// </summary>
    public static int GetType(UserMailModel gameReward)
    {
        switch (gameReward.tempType)
        {
            case 5:
                return Unit;
            case 1:
                return Item;
            case 3:
            case 4:
                return Stone;
            default:
                return Other;
        }
    }
}
