/*
 * Base screen class that finds its UI by child name: MainPanel, then TopAnchor and BottomAnchor,
 * then Header, Footer and ScrollPanel, then Objects. Every lookup is virtual, so subclasses can
 * override any of them.
 */
using UnityEngine;
using System.Collections;
 public class CommonAction:MonoBehaviour
{
    protected GameObject headerObject;
    protected GameObject footerObject;

    //親パネル
    public virtual GameObject MainPanel {
        get {
            return CustomGameObject.FindChild(this.gameObject, "MainPanel");
        }

    }

    //スクロールパネル
    public virtual GameObject ScrollPanel
    {
        get
        {
            return CustomGameObject.FindChild(TopAnchor, "ScrollPanel");
        }

    }

    //ヘッダ
    protected virtual GameObject Header
    {
        get
        {
            // Header and Footer are cached in their fields after the first lookup, while the other
            // properties search the hierarchy again on each access.
            return  ( headerObject  ?? (headerObject = CustomGameObject.FindChild(TopAnchor,"Header")      ));
        }

    }

    //フッタ
    protected virtual GameObject Footer
    {
        get
        {
            return (footerObject ?? (footerObject = CustomGameObject.FindChild(BottomAnchor, "Footer")));
        }
    }

    //スクロールビューコンポーネント
    protected virtual UIScrollView scrollView
    {
        get { return ScrollPanel.GetComponent<UIScrollView>(); }
    }


    //スクロール内のオブジェクト親
    protected virtual GameObject Objects
    {
        get { return CustomGameObject.FindChild(ScrollPanel, "Objects"); }
    }




    /// <summary>
    /// トップアンカー
    /// </summary>
    protected virtual GameObject TopAnchor
    {
        get
        {
            return CustomGameObject.FindChild(MainPanel, "TopAnchor");
        }
    }

    /// <summary>
    /// ボトムアンカー
    /// </summary>
    protected virtual GameObject BottomAnchor
    {
        get
        {
            return CustomGameObject.FindChild(MainPanel, "BottomAnchor");
        }
    }

    /// <summary>
    /// スクロールのセッティング
    /// </summary>
    public void SettingScroll()
    {
        StartCoroutine(_SettingScroll());
    }

    /// <summary>
    /// スクロールのセッティング
    /// </summary>
    protected virtual IEnumerator _SettingScroll()
    {
        // Waits one frame before resetting the scroll view, so the reset runs after anything set
        // up in the same frame as the SettingScroll call.
        yield return null;

        //スクロールのリセット位置
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }

    }
}
