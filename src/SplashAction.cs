/*
 * Plays the UITexture children as a splash sequence, fading each one in and out in turn, then
 * starts the title flow. Awake hides every texture and shows only the first; on iOS it replaces
 * that texture with a sprite loaded from Resources, picked by screen size and aspect. Start sets
 * the first fade direction, and Update moves alpha by speed times frame time. When alpha passes 1
 * the fade turns to out; when it reaches 0 the next image fades in, or, after the last one,
 * PreTitle is started once, guarded by nextSceneLoaded. With no textures, Update starts PreTitle
 * on the first frame.
 */
using UnityEngine;

public class SplashAction : MonoBehaviour
{	
	enum FadeStatus
	{
		None,
		FadeIn,
		FadeOut
	}

	private UITexture[] imgs;
	private int currImgIdx = 0;
	private UITexture currImg;
	private FadeStatus fadeStatus = FadeStatus.None;
	private float alpha = 0;

	public float fadeInSpeed = 0.5f;	// フェードイン速度
	public float fadeOutSpeed = 1.5f;	// フェードアウト速度

	/// <summary>
	/// When true, the first image starts fully opaque and begins with fade-out; later images still
	/// fade in from 0.
	/// </summary>
	public bool firstNoFadeIn = false;
	private bool nextSceneLoaded = false;

	void Awake()
	{
		imgs = GetComponentsInChildren<UITexture>();

		if (imgs.Length > currImgIdx)
		{
			float sw = Screen.currentResolution.width;
			float sh = Screen.currentResolution.height;

			foreach (var img in imgs)
			{
				img.gameObject.SetActive(false);
			}

			//画像取得
			currImg = imgs[currImgIdx];

			//iOSだと画像0に入っている画像が横長になってしまうため、
			//リソースフォルダから取ってくる感じに変更
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				GameObject obj = null;
				//比率
				int hw = (int)((Screen.height * 100f) / Screen.width);
				// The first branch whose size bounds and ratio both match wins, so order matters:
				// 640x1136 is tested before 750x1334 because both give 177.
				if (Screen.width <= 640 && Screen.height <= 960 && hw == 150)
				{
					obj = (GameObject)Resources.Load("UI/Splash/640x960");
				}
				else if (Screen.width <= 640 && Screen.height <= 1136 && hw == 177)
				{
					obj = (GameObject)Resources.Load("UI/Splash/640x1136");
				}
				else if (Screen.width <= 750 && Screen.height <= 1334 && hw == 177)
				{
					obj = (GameObject)Resources.Load("UI/Splash/750x1334");
				}
				else if (Screen.width <= 768 && Screen.height <= 1024 && hw == 133)
				{
					obj = (GameObject)Resources.Load("UI/Splash/768x1024");
				}
				else if (Screen.width <= 1242 && Screen.height <= 2208 && hw == 177)
				{
					obj = (GameObject)Resources.Load("UI/Splash/1242x2208");
				}
				else if (Screen.width <= 1536 && Screen.height <= 2048 && hw == 133)
				{
					obj = (GameObject)Resources.Load("UI/Splash/1536x2048");
				}
				else if (Screen.width <= 1024 && Screen.height <= 768 && hw == 75)
				{
					obj = (GameObject)Resources.Load("UI/Splash/1024x768");
				}
				else if (Screen.width <= 2048 && Screen.height <= 1536 && hw == 75)
				{
					obj = (GameObject)Resources.Load("UI/Splash/2048x1536");
				}
				else if (Screen.width <= 2208 && Screen.height <= 1242 && hw == 56)
				{
					obj = (GameObject)Resources.Load("UI/Splash/2208x1242");
				}
				else
				{
					obj = (GameObject)Resources.Load("UI/Splash/Default");
				}

				//スプライトあったら
				if (obj != null)
				{
					//スプライト
					SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();
					if (spr != null)
					{
						// Only the texture is taken from the prefab's SpriteRenderer; if nothing
						// loads, the child keeps its own texture.
						currImg.mainTexture = spr.sprite.texture;
					}
				}
			}

			currImg.gameObject.SetActive(true);

			fadeStatus = FadeStatus.None;

			alpha = firstNoFadeIn ? 1 : 0;
			Color c = currImg.color;
			c.a = alpha;
			currImg.color = c;
		}
	}

	// Use this for initialization
	void Start()
	{
		if (currImg != null)
		{
			if (firstNoFadeIn)
			{
				fadeStatus = FadeStatus.FadeOut;
			}else{
				fadeStatus = FadeStatus.FadeIn;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (currImg != null)
		{
			if (fadeStatus != FadeStatus.None)
			{
				if (fadeStatus == FadeStatus.FadeIn)
				{
					// At the default 0.5 per second a fade-in takes about 2 seconds; fade-out at
					// 1.5 takes about 0.67 seconds.
					alpha += fadeInSpeed * Time.deltaTime; //時間差分の加算
				}
				else if (fadeStatus == FadeStatus.FadeOut)
				{
					alpha -= fadeOutSpeed * Time.deltaTime; // 時間差分の加算
				}

				// Clamped and reversed on the same frame, so fade-out begins on the next frame
				// with no hold at full opacity.
				if (alpha > 1f)
				{
					// 透明度が1になったら
					alpha = 1f;
					fadeStatus = FadeStatus.FadeOut; // フェードイン終了
				}
				else if (alpha <= 0f)
				{
					// Only the current image is active at any time; the next one starts
					// transparent and fades in.
					if (imgs.Length > currImgIdx + 1)
					{
						currImgIdx++;
						currImg.gameObject.SetActive(false);
						currImg = imgs[currImgIdx];
						currImg.gameObject.SetActive(true);

						fadeStatus = FadeStatus.FadeIn;
						alpha = 0;
					}
					else
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().PreTitle());
						nextSceneLoaded = true;
						// Clearing currImg with nextSceneLoaded set stops both Update branches, so
						// PreTitle starts only once; the return skips the color write on the null
						// image.
						currImg = null;
						return;
					}
				}

				Color c = currImg.color;
				c.a = alpha;
				currImg.color = c;
			}
		}
		else if (!nextSceneLoaded)
		{
			// Reached when Awake found no texture.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().PreTitle());
			nextSceneLoaded = true;
			currImg = null;
		}
	}
}
