using UnityEngine.SceneManagement;

namespace Transition
{
	/// <summary>
	/// 次のシーンへ渡すデータ (SceneLoader.LoadScene で渡し, 次のシーンが SceneLoader.PreviousSceneData で読む).
	/// </summary>
	public class SceneDataPack
	{
		readonly string previousGameScene;

		/// <summary>
		/// 作った時のシーンを前のシーンとして覚える.
		/// </summary>
		public SceneDataPack()
		{
			previousGameScene = SceneManager.GetActiveScene().name;
		}

		/// <summary>
		/// 前のシーンの名前.
		/// </summary>
		public virtual string PreviousGameScene { get { return previousGameScene; } }

		/// <summary>
		/// 前のシーンと一緒に読み込んでいたシーン (無ければ null).
		/// </summary>
		public virtual string[] PreviousAdditiveScene { get { return null; } }
	}

	/// <summary>
	/// 値を1つだけ渡す.
	/// </summary>
	public class ValueSceneDataPack : SceneDataPack
	{
		public int Value;
	}
}
