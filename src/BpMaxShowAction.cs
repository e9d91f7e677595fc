/*
 * Shows maxObj only while the user's BP is at max, checking at Start and then every second until
 * the object is destroyed.
 */
using UnityEngine;
using UniRx;

public class BpMaxShowAction : MonoBehaviour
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
			maxObj.SetActive(UserModel.myUser.UserStatus.IsBpMax);
	}
}
