namespace Transition
{
	/// <summary>
	/// 遷移の部品のシングルトン (プロジェクトの SingletonMonoBehaviour と同じもの).
	/// </summary>
	public class SingletonMonoBehaviour<T> : global::SingletonMonoBehaviour<T> where T : UnityEngine.MonoBehaviour
	{
	}
}
