/// <summary>
/// チュートリアル種別定義
/// </summary>
public 
static class TutorialType
{
	/// <summary>
	/// なし
	/// </summary>
	public 
	const int None = 0;
	/// <summary>
	/// ネーム入力
	/// </summary>
	public 
	const int Name = 1;
	/// <summary>
	/// 出勤ムービー
	/// </summary>
	public 
	const int Movie = 2;
	/// <summary>
	/// ホーム画面の案内開始
	/// </summary>
	public 
	const int Introduction = 3;
	/// <summary>
	/// ホーム画面の案内終了
	/// </summary>
	public 
	const int IntroductionEnd = 4;
	/// <summary>
	/// ガチャ
	/// </summary>
	public 
	const int Gacha = 5;
	/// <summary>
	/// ガチャ実行
	/// </summary>
	public 
	const int GachaExecute = 6;
	/// <summary>
	/// ユニット編成
	/// </summary>
	public 
	const int Unit = 7;
	/// <summary>
	/// クエスト
	/// </summary>
	public 
	const int Quest = 8;
	/// <summary>
	/// ミッション
	/// </summary>
	public 
	const int Mission = 9;
	/// <summary>
	/// リボルブ
	/// </summary>
	public 
	const int Convert = 10;
}
