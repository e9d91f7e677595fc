/*
 * Stretches the parent UI panel and its top and bottom background textures to fill the screen's
 * active height, leaving room for the device status bar and navigation bar. Start runs once. It
 * converts the bar heights from pixels into UI units through the UIRoot ratio, grows the panel's
 * clip region, and then moves the anchors of mUp and mDown.
 */
using UnityEngine;


public class OuterBack : MonoBehaviour {

    public UITexture mUp;
    public UITexture mDown;


    private void Awake()
    {

    }


	// Use this for initialization
	void Start () {

        //1：首先获取画面大小，状态栏和虚拟栏大小
        float screenWidth = NGUITools.screenSize.x;
        float screenHeight = NGUITools.screenSize.y;

        int statusBarHeight = ScreenAbout.Instance.getStatusBarHeight(0);
        int navigationBarHeight = ScreenAbout.Instance.getNavigationBarHeight(0);
        Debug.Log(CustomString.Formats("OuterBack 1 : Screen = {0}*{1}, Bar = {2}|{3}", screenWidth, screenHeight, statusBarHeight, navigationBarHeight));

        //2：获取活动高度和比例
        float activeHeight = 0;
        // Converts pixels to UI units. With activeHeight 1280 on a 1920-pixel screen, ratio is
        // about 0.667, so a 72-pixel status bar becomes 48 units. Without a UIRoot, activeHeight
        // stays 0 and the resize branch below is skipped.
        float ratio = 1f;
        UIRoot root = GameObject.FindObjectOfType<UIRoot>();
        if (root != null) {
            activeHeight = root.activeHeight;
            ratio = activeHeight / screenHeight; ;
        }
        Debug.Log(CustomString.Formats("OuterBack 2 : activeHeight = {0}, ratio = {1}", activeHeight, ratio));

        //3. 按照活动区域，修改内容大小
        GameObject parent = CustomGameObject.Parent(gameObject);
        if (parent != null)
        {
            UIPanel pan = parent.GetComponent<UIPanel>();
            // The panel only grows, and only when it is shorter than the active height.
            if (pan != null && activeHeight > pan.height)
            {
                float oldWidth = pan.width;
                float oldHeight = pan.height;
                // The fourth component of baseClipRegion is the panel height. The centre and width
                // are kept unchanged.
                pan.baseClipRegion = new Vector4(pan.baseClipRegion.x, pan.baseClipRegion.y, pan.baseClipRegion.z, activeHeight);
                Debug.Log(CustomString.Formats("OuterBack 3 : Pan.old = {0}*{1}, Pan.new = {2}*{3}", oldWidth, oldHeight, pan.width, pan.height));
            
                //4. 修改背景本身
                float emptyH = (pan.height - oldHeight) / 2;
                Debug.Log(CustomString.Formats("OuterBack 4 : Up = {0}*{1}*{2}, Down = {3}*{4}*{5}, emptyH = {6}", mUp.bottomAnchor.absolute, mUp.topAnchor.absolute, mUp.height, mDown.bottomAnchor.absolute, mDown.topAnchor.absolute, mDown.height, emptyH));

                if (mUp != null) {
                    // Anchor offsets are in UI units, so the bar height is scaled by ratio before
                    // it is applied.
                    mUp.topAnchor.absolute = -(int)(statusBarHeight * ratio);
                    mUp.bottomAnchor.absolute= -(int)emptyH;
                    // UpdateAnchors applies the new offsets right away instead of waiting for
                    // NGUI's next anchor update.
                    mUp.UpdateAnchors();
                }
                if (mDown != null)
                {
                    // The bottom texture mirrors the top one: it is raised by the scaled
                    // navigation bar height and offset by emptyH on its inner edge.
                    mDown.bottomAnchor.absolute = (int)(navigationBarHeight * ratio);
                    mDown.topAnchor.absolute = (int)emptyH;
                    mDown.UpdateAnchors();
                }

                Debug.Log(CustomString.Formats("OuterBack 5 : Up = {0}*{1}*{2}, Down = {3}*{4}*{5}", mUp.bottomAnchor.absolute, mUp.topAnchor.absolute, mUp.height, mDown.bottomAnchor.absolute, mDown.topAnchor.absolute, mDown.height));
            }
        }
	}
}
