/*
 * Caches NGUI atlases built from downloaded asset bundles as inactive children of this persistent
 * object, so a child's name acts as the cache key. CreateAtlas and AsyncCreateUIAtlas first look
 * for an existing child. On a miss they find the bundle's download record, load the bundle and
 * hand it to CreateCacheAtlas. CreateCacheAtlas either clones a prefab atlas or assembles one from
 * a texture and a JSON sprite list, then unloads the bundle. The clearing methods destroy children
 * and set isObjectDelete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class CacheTextureManager : SingletonMonoBehaviour<CacheTextureManager>
{
	/// <summary>
	/// Set to true by the clearing methods when they destroy children; nothing in this class sets
	/// it back to false.
	/// </summary>
	[NaughtyAttributes.ShowNonSerializedField]
	[HelpBox("アセットバンドルのテクスチャキャッシュ", HelpBoxType.Info)]
	public bool isObjectDelete = false;
	protected void Start()
	{
        // Keeps the cache and its children alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// アセットバンドルからアトラスオブジェクトを作成
	/// </summary>
	public GameObject CreateAtlas(string name, bool isNonDelete, string category = "")
	{
		// On a cache hit the existing child is returned as is, and isNonDelete and category are
		// ignored.
		GameObject cacheObj = GetCacheObject(name);
		if(cacheObj != null) {
			return cacheObj;
		}
		MasterDownloadModel down = null;
		// An empty category looks the key up among all records; otherwise only that category's
		// list is searched, for an exact key match.
		if(CustomString.IsNullOrEmpty(category)) {
			down = MasterDownloadModels.Instance.FindByKey(name);
		} else {
			var list = MasterDownloadModels.Instance.FindCategoryList(category);
			down = list.Find(x => x.key == name);
		}

		if(down == null) {
			 Debug.Log(CustomString.Formats("Asset Not Found:{0}", name));
			return null;
		}
		AssetBundle asset = null;
		asset = down.LoadAssetBundle();
		if(asset == null) {
			return null;
		}
		// The bundle is passed by ref because CreateCacheAtlas unloads it once the atlas is built.
		GameObject atlasObject = CreateCacheAtlasObject(name, isNonDelete, ref asset);
		return atlasObject;
	}

	public INGUIAtlas CreateUIAtlas(string name, bool isNonDelete)
	{
		var obj = CreateAtlas(name, isNonDelete, string.Empty);
		if(obj != null) {
			return obj.GetComponent<UIAtlas>();
		}
		return null;
	}
	public INGUIAtlas CreateUIAtlas(string name, bool isNonDelete, string category)
	{
		var obj = CreateAtlas(name, isNonDelete, category);
		if(obj != null) {
			return obj.GetComponent<UIAtlas>();
		}
		return null;
	}
	public IEnumerator AsyncCreateUIAtlas(string name, Action<INGUIAtlas> act)
	{
		GameObject cacheObj = GetCacheObject(name);
		if(cacheObj != null) {
			// On a hit the callback gets the child's UIAtlas, which is null if that child has
			// none. When the record, bundle or assets are missing the callback is not called at
			// all.
			act(cacheObj.GetComponent<UIAtlas>());
			yield break;
		}
		MasterDownloadModel down = MasterDownloadModels.Instance.FindByKey(name);
		if(down == null) {
			 Debug.Log(CustomString.Formats("Asset Not Found:{0}", name));
			yield break;
		}
		AssetBundleCreateRequest req = down.LoadAssetBundleAsync();
		yield return req;
		var asset = req.assetBundle;
		if(asset == null) {
			yield break;
		}
		// The assets are loaded asynchronously and handed over, so CreateCacheAtlas does not call
		// the synchronous LoadAllAssets; atlases made here are never marked non-deletable.
		AssetBundleRequest asReq = asset.LoadAllAssetsAsync();
		yield return asReq;
		var list = asReq.allAssets;
		if(list == null || list.Length <= 0) {
			yield break;
		}
		UIAtlas atlasObject = CreateCacheAtlas(name, false, ref asset, list);
		act(atlasObject);
	}

	/// <summary>
	/// アセットバンドルをキャッシュ管理に登録
	/// </summary>
	public GameObject CreateCacheAtlasObject(string name, bool isNonDelete, ref AssetBundle assetBundle)
	{
		// Passing a null list makes CreateCacheAtlas load all of the bundle's assets
		// synchronously.
		var obj = CreateCacheAtlas(name, isNonDelete, ref assetBundle, null);
		if(obj != null) {
			return obj.gameObject;
		}
		return null;
	}
	public UIAtlas CreateCacheAtlas(string name, bool isNonDelete, ref AssetBundle assetBundle, UnityEngine.Object[] list = null)
	{
		if(assetBundle == null) {
			return null;
		}
		Texture texture = null;
		TextAsset jsontext = null;
		GameObject atlasObject = null;
		if(list == null) {
			list = assetBundle.LoadAllAssets();
		}
		// Keeps the first texture, the first text asset and the first GameObject found; any later
		// asset of a kind already taken falls through and is ignored.
		for (int i=0; i < list.Length; ++i)
		{
			var asset = list[i];
			// The exact type comparison matches only Texture and Texture2D, not other Texture
			// subclasses.
			if(asset.GetType() == typeof(Texture) || asset.GetType() == typeof(Texture2D))
			{
				if(texture == null)
				{
					texture = asset as Texture;
					continue;
				}
			}
			else if(asset.GetType() == typeof(TextAsset)) {
				if(jsontext == null)
				{
					jsontext = asset as TextAsset;
					continue;
				}
			}
			else if(asset.GetType() == typeof(GameObject)) {
				if(atlasObject == null)
				{
					atlasObject = asset as GameObject;
					continue;
				}
			}
		}
		// A GameObject in the bundle takes priority: it must carry a UIAtlas, and its clone
		// becomes the cached atlas.
		if(atlasObject != null) {
			UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
			if(atlas == null) {
				return null;
			}
			GameObject uiAtlasObj = UnityEngine.Object.Instantiate(atlasObject) as GameObject;
			CustomGameObject.SetParent(uiAtlasObj, this.gameObject);
			// Renaming to the prefab's name drops the "(Clone)" suffix, so the cache key here is
			// the prefab name, not the name argument.
			uiAtlasObj.name = atlasObject.name;
			if(isNonDelete) {
				var inf = uiAtlasObj.AddComponent<InfoGameObject>();
				inf.possibleDelete = false;
			}
			uiAtlasObj.SetActive(false);
			// Unload(false) releases the bundle but keeps the assets already loaded from it.
			assetBundle.Unload(false);
			return uiAtlasObj.GetComponent<UIAtlas>();
		}
		else
		{
			// Without a prefab the atlas is built by hand and named with the requested name, so
			// later lookups by that name find it.
			GameObject atlasObj = new GameObject(name);
            CustomGameObject.SetParent(atlasObj, this.gameObject);
			var atlas   = atlasObj.AddComponent<UIAtlas>();
			// Cloning the base material gives each atlas its own material, so assigning this
			// texture does not change other atlases.
			UnityEngine.Material mat  = UnityEngine.Object.Instantiate(Resources.Load("Other/AtlasBase/Mat")) as UnityEngine.Material;
			mat.mainTexture = texture;
			mat.mainTexture.anisoLevel = 0;
			atlas.spriteMaterial = mat;
			// The text asset is read as a JSON list of sprite entries, and each entry's name,
			// borders, size, padding and position are copied into one UISpriteData.
			var json = new JsonObject(jsontext.text);
			var dic = json.GetList();
			for(int j2=0; j2 < dic.Count; ++j2)
			{
				var spriteJson = new JsonObject(dic[j2]);
				UISpriteData data = new UISpriteData();
				data.name = spriteJson.GetString("name");
				
				data.borderBottom = spriteJson.GetInt("borderBottom");
				data.borderLeft = spriteJson.GetInt("borderLeft");
				data.borderRight = spriteJson.GetInt("borderRight");
				data.borderTop = spriteJson.GetInt("borderTop");
				
				
				data.height = spriteJson.GetInt("height");
				
				data.paddingBottom = spriteJson.GetInt("paddingBottom");
				data.paddingLeft = spriteJson.GetInt("paddingLeft");
				data.paddingRight = spriteJson.GetInt("paddingRight");
				data.paddingTop = spriteJson.GetInt("paddingTop");

                data.width = spriteJson.GetInt("width");
                data.x = spriteJson.GetInt("x");
                data.y = spriteJson.GetInt("y");
				atlas.spriteList.Add(data);
			}

			if(isNonDelete) {
				var inf = atlasObj.AddComponent<InfoGameObject>();
				inf.possibleDelete = false;
			}
			atlasObj.SetActive(false);
			list 		= null;
			texture 	= null;
			jsontext 	= null;
			
			assetBundle.Unload(false);
			
			return atlas;
		}
	}
	
	/// <summary>
	/// キャッシュ管理に登録されているオブジェクトのカウント数
	/// </summary>
	public int GetChacheObjectNum()
	{
		// Counts every child, whether or not it holds an atlas.
		return gameObject.transform.childCount;
	}
	
	/// <summary>
	/// キャッシュ管理に登録されているオブジェクトの取得（キー引数）
	/// </summary>
	public GameObject GetCacheObject(string name)
	{
		return CustomGameObject.FindChild(this.gameObject, name);
	}

	/// <summary>
	/// キャッシュ管理に登録されているアトラスオブジェクトの取得（キー引数）
	/// </summary>
	public INGUIAtlas GetCacheAtlas(string name)
	{
		// Inactive children are included because atlases are stored inactive; the first child
		// whose GameObject name matches is returned.
		UIAtlas[] lists = this.gameObject.GetComponentsInChildren<UIAtlas>(true);
		foreach(var atlas in lists) {
			if(name == atlas.gameObject.name) {
				return atlas;
			}
		}
		return null;
	}
	
	/// <summary>
	/// キャッシュ管理に登録されているオブジェクトの全削除
	/// </summary>
	public void AllClearChild()
	{
		// Children are gathered before any are destroyed. Those without InfoGameObject, or with
		// possibleDelete true, are destroyed; those marked non-deletable survive.
		List<GameObject> _cacheObjects = new List<GameObject>();
		int chileNum = this.gameObject.transform.childCount;
		for(int i = 0;i < chileNum; i ++) {
			GameObject cacheObject = this.gameObject.transform.GetChild(i).gameObject;
			_cacheObjects.Add(cacheObject);
		}
		
		chileNum = _cacheObjects.Count;
		if(chileNum < 1) {
			return;
		}
		
		for(int i = 0;i < chileNum; i ++) {
			if(_cacheObjects[i].GetComponent<InfoGameObject>() == null) {
				Destroy(_cacheObjects[i]);
				this.isObjectDelete = true;
			} else {
				if(_cacheObjects[i].GetComponent<InfoGameObject>().possibleDelete) {
					Destroy(_cacheObjects[i]);
					this.isObjectDelete = true;
				}
			}
		}
	}
	/// <summary>
	/// A null or empty aliveList returns without destroying anything. Otherwise each child whose
	/// name contains "effect" and holds an atlas is destroyed unless that atlas is in aliveList.
	/// Example: children "effect_fire", "effect_ice" and "ui_main" with fire's atlas alive remove
	/// only effect_ice. Non-deletable marks are not checked.
	/// </summary>
	public void ClearBattleEffect(List<INGUIAtlas> aliveList)
	{
		if(aliveList == null || aliveList.IsEmpty()) {
			return;
		}
		Transform t = this.gameObject.transform;
		int childCount = t.childCount;
		List<GameObject> list = new List<GameObject>();
		for(int i = 0; i < childCount; ++i) {
			GameObject cacheObject = t.GetChild(i).gameObject;
			if(cacheObject.name.Contains("effect") ) {
				list.Add(cacheObject);
			}
		}
		childCount = list.Count;
		if(childCount < 1) {
			return;
		}
		for(int i = 0; i < childCount; ++i) {
			var obj = list[i];
			var atlas = obj.GetComponent<UIAtlas>();
			if(atlas != null) {
				bool isAlive = false;
				foreach(var alive in aliveList) {
					if(atlas.Equals(alive)) {
						isAlive = true;
						break;
					}
				}
				if(!isAlive) {
					this.isObjectDelete = true;
					Destroy(obj);
				}
			}
		}
	}
	
	/// <summary>
	/// キャッシュ管理に登録されているオブジェクトの強制全削除
	/// </summary>
	public void ForceAllClearChild()
	{
		// Ignores InfoGameObject marks, and sets the flag even when there were no children.
		CustomGameObject.AllClearChild(this.gameObject);
		this.isObjectDelete = true;
	}

	/// <summary>
	/// The loaded shader assets are held in this serialized field after ShaderLoading, a coroutine
	/// that loads a bundle file from StreamingAssets.
	/// </summary>
	[SerializeField] private UnityEngine.Object[] shaders;
	public IEnumerator ShaderLoading()
	{
        string path2 = Application.streamingAssetsPath  + "/shaderAndroid.unity3d";
        AssetBundleCreateRequest request2 = AssetBundle.LoadFromFileAsync(path2);
        yield return request2;
        AssetBundle assetBundle2 = request2.assetBundle;
        shaders = assetBundle2.LoadAllAssets();
		Debug.Log("シェーダー読み込み完了");
	}
}
