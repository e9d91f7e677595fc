/*
 * Shows maxObj only while the user's AP is at overflow max, checking at Start and then every
 * second until the object is destroyed.
 */
using UnityEngine;
using UniRx;

public class ApMaxShowAction : MonoBehaviour
{
	[SerializeField] GameObject maxObj;
	
	void Start()
	{
		ShowMax();
		Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => ShowMax()).AddTo(gameObject);
	}

	void ShowMax()
	{
		if (maxObj != null)
			maxObj.SetActive(UserModel.myUser.IsMaxOverflowAp);
	}
}
