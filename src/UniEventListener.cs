/// <summary>
/// UniEvent のリスナーインターフェースです
/// </summary>
public
	interface UniEventListener<T> : UniEventListenerBase
{
	/// <summary>
	/// イベント通知（実装必須）
	/// </summary>
	void OnEvent(T eventType);
}
