/// <summary>
/// MonoBehaviour でないクラスの, 初めて使うときに作る1つだけの実体.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T instance;

	public static T Instance
	{
		get {
			if (instance == null) {
				instance = new T();
			}
			return instance;
		}
	}
}
