/*
 * A serializable flick handler: FlickAction reads gesture state from ClickManager and fires one of
 * two Inspector-wired UnityEvents. Subclasses can override the two area getters to change the
 * screen band.
 */
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// 右フリック＆左フリックで処理を実行, フリック判定は一定の画面幅に限定可能（限定しなければ全画面で実行可能）
/// </summary>
[System.Serializable]
public class GameFlickAction {

	// 右フリックが発生した際の処理
	public UnityEvent OnFlickRight = new UnityEvent();

	// 左フリックが発生した際の処理
	public UnityEvent OnFlickLeft = new UnityEvent();

	// フリック処理を行う範囲の下部（デフォルトの15%まで）
	public float flickActionAreaUp = 0.15f;

	// フリック処理を行う範囲の上部（デフォルトの26%まで）
	public float flickActionAreaDown = 0.26f;

	// 上記二つの範囲内かチェック
	protected virtual float GetFlickActionAreaUp() { return this.flickActionAreaUp; }
	protected virtual float GetFlickActionAreaDown() { return this.flickActionAreaDown; }

	/// <summary>
	/// フリック行動処理（Inspector上でフリック行動で任意の処理を実行）
	/// </summary>
	public void FlickAction(){
		
		// Nothing fires while a press is held. Otherwise both height checks must pass, and a right
		// flick takes precedence over a left one when both report true.
		if( ClickManager.Instance.IsPress ){ return; }
		if( ClickManager.Instance.IsHeightArea(this.GetFlickActionAreaDown(), false)){
			if( ClickManager.Instance.IsHeightArea(this.GetFlickActionAreaUp(), true)){
				if( ClickManager.Instance.IsFlickForRight ){
					this.OnFlickRight.Invoke();
				}else if( ClickManager.Instance.IsFlickForLeft ){
					this.OnFlickLeft.Invoke();
				}else if( ClickManager.Instance.IsRelease ){
				}
			}
		}
	}
}
