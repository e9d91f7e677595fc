/*
 * Static helpers for building and adjusting NGUI views in Unity: instantiating prefabs or copies
 * under a parent, setting panel draw depths, wiring ButtonAction callbacks, filling sliders and
 * sprites, recoloring widgets and opening external pages. Most GameObject overloads look up the
 * component and forward it to the component overload, which does the work and ignores null.
 * ReflectControllerAction is the string-based path: it finds or adds a controller component on
 * GameCore.instance.Controllers and runs a named method as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System;

public class GameView : object
{
	/// <summary>The sound (SE id) a button plays when tapped.</summary>
	public static class ButtonSE
	{
		public const int Decide = 1;
	}

	/// <summary>Kinds of button, by the sound (SE id) they play; a button that speaks plays none.</summary>
	public enum ButtonType
	{
		Navigation = 0,
	}

	// object instantiate
	public static GameObject CreateObject(string path, GameObject parent)
	{
		// A null parent leaves parentTransform null, so the object is created at the scene root.
		Transform parentTransform = null;
		if(parent != null)
		{
			parentTransform = parent.transform;
		}
		// The path is resolved under a Resources folder. A missing prefab is logged and null is
		// returned, so callers must check the result.
		GameObject copyPrefab = Resources.Load<GameObject>(path);
		if(copyPrefab == null){
			Debug.Log(CustomString.Formats("読み込み失敗:{0}",path));
			return null;
		}
		// The prefab's local position and scale are read first, then reapplied to the instance so
		// that it sits at the prefab's local offset under its new parent.
		Vector3 localPosition = copyPrefab.transform.localPosition;
		Vector3 localScale = copyPrefab.transform.localScale;
		GameObject retObject = GameObject.Instantiate(copyPrefab,parentTransform) as GameObject;
		// Replacing the name drops the "(Clone)" suffix that Instantiate adds, so lookups by name
		// keep matching the prefab name.
		retObject.name = copyPrefab.name;
		retObject.transform.localPosition = localPosition;
		retObject.transform.localScale = localScale;

		return retObject;
	}

	// object instantiate
	public static GameObject CreateObject(string path, GameObject parent, int depth)
	{
		// Only the root object's UIPanel gets the depth; panels on children keep theirs. Use
		// SetUIPanelDepthAll to set those.
		GameObject retObject = CreateObject(path,parent);
		if(retObject == null){return null;}
		UIPanel retPanel = retObject.GetComponent<UIPanel>();
		if(retPanel != null)
		{
			retPanel.depth = depth;
		}

		return retObject;
	}

	// whole copy instantiate
	public static GameObject Copy(GameObject original, GameObject parent)
	{
		Transform parentTransform = null;
		if(parent != null)
		{
			parentTransform = parent.transform;
		}
		GameObject retObject = GameObject.Instantiate(original,parentTransform) as GameObject;
		retObject.name = original.name;
		// Position and scale come from the original instance, through CustomGameObject, rather
		// than from a prefab asset.
		retObject.transform.localPosition = CustomGameObject.LocalPosition(original);
		retObject.transform.localScale = CustomGameObject.GetScale(original);
		
		return retObject;
	}
	
	public static void AddUIPanelDepthAll(GameObject panel,int addDepth)
	{
		if(panel == null){
			return;
		}
		GameObject object0 = panel;
		// Passing true includes inactive children, so hidden panels are shifted too and stay
		// ordered when they are shown.
		UIPanel[] widgets = object0.GetComponentsInChildren<UIPanel>(true);
		foreach(UIPanel widget in widgets) {
			// Each depth moves by the same amount, so the panels keep their order and the gaps
			// between them.
			widget.depth += addDepth;
		}
	}

	public static void SetUIPanelDepthAll(GameObject panel,int depth)
	{
		if(panel == null){
			return;
		}
		GameObject object0 = panel;
		UIPanel[] widgets = object0.GetComponentsInChildren<UIPanel>(true);
		// Assigns consecutive depths in hierarchy order, starting with the root. Example: depth 10
		// with three panels gives 10, 11, 12. Any earlier gaps between the panels are lost.
		int counter = 0;
		foreach(UIPanel widget in widgets) {
			widget.depth = depth + counter;
			counter++;
		}
	}

	public static void ReflectControllerAction(string targetName, string targetMethod)
	{
		// Builds the controller type name from the target. For example, "Shop" becomes
		// ShopController.
		string classTypeName = targetName + "Controller";
		Component component = GameCore.instance.Controllers.GetComponent(classTypeName) as Component;
		if(component == null)
		{
			// The controller is added on first use, so later calls reuse the same component.
			component = GameCore.instance.Controllers.AddComponent(Type.GetType(classTypeName));
			if(component == null)
			{
				return;
			}
		}
		Type classType = Type.GetType(classTypeName);
		// GetMethod with only a name finds public methods. The method must take no arguments and
		// return an IEnumerator, because it is invoked with null arguments and started as a
		// coroutine on GameCore.
		MethodInfo method = classType.GetMethod(targetMethod);
		if(method == null)
		{
			return;
		}
		
		GameCore.instance.StartCoroutine(method.Invoke(component, null) as IEnumerator);
	}
	
	/// <summary>
	/// The GameObject overloads fetch ButtonAction and forward; an object without one is left
	/// unchanged.
	/// </summary>
	public static void UpdateButtonAction(GameObject gameObject, GameCore.Callback callback, int se = 1)
	{
		if(gameObject == null){return;}

		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonAction(buttonAction, callback, se);
	}

	public static void UpdateButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback, object param, int se = 1)
	{
		if(gameObject == null){return;}

		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonAction(buttonAction, callback, param, se);
	}

	public static void UpdateButtonAction(GameObject gameObject, string targetName, string targetMethod, int se = 1)
	{
		if(gameObject == null){return;}

		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonAction(buttonAction, targetName, targetMethod, se);
	}

	/// <summary>
	/// Each ButtonAction overload sets only its own callback fields and leaves any others already
	/// stored in place.
	/// </summary>
	public static void UpdateButtonAction(ButtonAction buttonAction, GameCore.Callback callback, int se = 1)
	{
		if(buttonAction == null){return;}
			
		buttonAction.callback = callback;
		// The default se of 1 equals ButtonSE.Decide.
		buttonAction.SE = se;
	}

	public static void UpdateButtonAction(ButtonAction buttonAction, GameCore.CallbackAndParam callback, object param, int se = 1)
	{
		if(buttonAction == null){return;}

		// The param is stored alongside the callback, to be paired with it by ButtonAction.
		buttonAction.callbackParam = callback;
		buttonAction.setParam = param;
		buttonAction.SE = se;
	}

	public static void UpdateButtonAction(ButtonAction buttonAction, string targetName, string targetMethod, int se = 1)
	{
		if(buttonAction == null){return;}
			
		buttonAction.TargetName = targetName;
		buttonAction.TargetMethod = targetMethod;
		buttonAction.SE = se;
	}

	/// <summary>
	/// Stores a long-press callback and its param. Unlike the other GameObject overloads, this one
	/// does the lookup itself.
	/// </summary>
	public static void UpdateLongButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback, object param = null, int se = 1)
	{
		if(gameObject == null){return;}

		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		if(buttonAction == null){return;}

		buttonAction.callbackParamLong = callback;
		buttonAction.setParamLong = param;
		// It also overwrites SE, which replaces the sound set by any earlier UpdateButtonAction
		// call.
		buttonAction.SE = se;
	}

	public static void UpdateButtonPressAction(GameObject gameObject, GameCore.Callback callback, int se = 1)
	{
		if(gameObject == null){return;}

		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonPressAction(buttonAction, callback, se);
	}

	public static void UpdateButtonPressAction(ButtonAction buttonAction, GameCore.Callback callback, int se = 1)
	{
		if(buttonAction == null){return;}

		buttonAction.callbackPress = callback;
		buttonAction.SE = se;
	}

	/// <summary>
	/// The four flick setters leave SE unchanged.
	/// </summary>
	public static void UpdateButtonFlickUpAction(GameObject gameObject, GameCore.Callback callback)
	{
		if(gameObject == null){return;}
		
		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonFlickUpAction(buttonAction, callback);
	}
	
	public static void UpdateButtonFlickUpAction(ButtonAction buttonAction, GameCore.Callback callback)
	{
		if(buttonAction == null){return;}
		
		buttonAction.callbackFlickUp = callback;
	}
	
	public static void UpdateButtonFlickDownAction(GameObject gameObject, GameCore.Callback callback)
	{
		if(gameObject == null){return;}
		
		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonFlickDownAction(buttonAction, callback);
	}
	
	public static void UpdateButtonFlickDownAction(ButtonAction buttonAction, GameCore.Callback callback)
	{
		if(buttonAction == null){return;}
		
		buttonAction.callbackFlickDown = callback;
	}
	
	public static void UpdateButtonFlickLeftAction(GameObject gameObject, GameCore.Callback callback)
	{
		if(gameObject == null){return;}
		
		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonFlickLeftAction(buttonAction, callback);
	}
	
	public static void UpdateButtonFlickLeftAction(ButtonAction buttonAction, GameCore.Callback callback)
	{
		if(buttonAction == null){return;}
		
		buttonAction.callbackFlickLeft = callback;
	}
	
	public static void UpdateButtonFlickRightAction(GameObject gameObject, GameCore.Callback callback)
	{
		if(gameObject == null){return;}
		
		ButtonAction buttonAction = gameObject.GetComponent<ButtonAction>();
		UpdateButtonFlickRightAction(buttonAction, callback);
	}
	
	public static void UpdateButtonFlickRightAction(ButtonAction buttonAction, GameCore.Callback callback)
	{
		if(buttonAction == null){return;}
		
		buttonAction.callbackFlickRight = callback;
	}
	
	public static void UpdateSlider(GameObject gameObject, int now, int max)
	{
		if(gameObject == null){return;}

		UISlider slider = gameObject.GetComponent<UISlider>();
		UpdateSlider(slider, now, max);
	}
	
	public static void UpdateSlider(UISlider slider, int now, int max)
	{
		if(slider == null){return;}

		// Example: now 30 and max 120 give 0.25. A max of 0 or less gives 0 instead of dividing by
		// zero. The value is not clamped when now exceeds max.
		slider.value = max > 0 ? (float)now / (float)max : 0.0f;
		// The foreground is hidden when the bar is empty, so no sliver shows at zero.
		slider.foregroundWidget.alpha = max > 0 && now > 0 ? 1.0f : 0.0f;
	}

	public static void UpdateSlider(UISlider slider, float amount)
	{
		if(slider == null){return;}
		
		slider.value = amount;
		// Zero or a negative amount hides the foreground widget.
		slider.foregroundWidget.alpha = amount <= 0.0f ? 0.0f : 1.0f;
	}

	/// <summary>
	/// Same ratio rule as UpdateSlider, with 0 when max is 0 or less.
	/// </summary>
	public static void UpdateSpriteSlider(UISprite sprite, int now, int max)
	{
		float amount = max > 0 ? (float)now / (float)max : 0.0f;
		UpdateSpriteSlider(sprite, amount);
	}

	public static void UpdateSpriteSlider(GameObject gameObject, int now, int max)
	{
		float amount = max > 0 ? (float)now / (float)max : 0.0f;
		UpdateSpriteSlider(gameObject, amount);
	}
	
	public static void UpdateSpriteSlider(GameObject gameObject, float amount)
	{
		if(gameObject == null){return;}
		
		UpdateSpriteSlider(gameObject.GetComponent<UISprite>(), amount);
	}
	
	public static void UpdateSpriteSlider(UISprite sprite, float amount)
	{
		// Only sprites of Filled type are changed; any other sprite is left as it is.
		if(sprite == null || sprite.type != UIBasicSprite.Type.Filled){return;}

		sprite.fillAmount = amount;
		// This fades the whole sprite, not a separate foreground widget.
		sprite.alpha = amount <= 0.0f ? 0.0f : 1.0f;
	}

	/// <summary>
	/// includeAvtive is passed as GetComponentsInChildren's include-inactive flag: true also
	/// recolors inactive children, while the default false reaches only active ones.
	/// </summary>
	public static void UpdateAllColor(GameObject gameObject, Color color, bool includeAvtive = false)
	{
		if(gameObject == null){return;}

		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(includeAvtive);
		foreach(UILabel l in labels)
		{
			l.color = color;
		}
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(includeAvtive);
		foreach(UISprite s in sprites)
		{
			// Sprites keep their own alpha and take only the RGB values; labels and textures take
			// the full color, including alpha.
			Color tmpColor = s.color;
			tmpColor.r = color.r;
			tmpColor.g = color.g;
			tmpColor.b = color.b;
			s.color = tmpColor;
		}
		UITexture[] textures = gameObject.GetComponentsInChildren<UITexture>(includeAvtive);
		foreach(UITexture t in textures)
		{
			t.color = color;
		}
		UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>(includeAvtive);
		foreach(UIButton b in buttons) {
			// Setting the default, hover and pressed colors to the same value stops hover and
			// press tinting from changing the color.
			b.ResetDefaultColor();
			b.defaultColor = color;
			b.hover = color;
			b.pressed = color;
		}
		UIButtonColor[] buttonColors = gameObject.GetComponentsInChildren<UIButtonColor>(includeAvtive);
		foreach(UIButtonColor b in buttonColors) {
			b.defaultColor = color;
			b.hover = color;
			b.pressed = color;
		}
	}

	/// <summary>
	/// Works only on components of this object, not its children. Unlike UpdateAllColor, it gives
	/// sprites the full color including alpha and leaves UIButtonColor alone.
	/// </summary>
	public static void UpdateColor(GameObject gameObject, Color color)
	{
		if(gameObject == null){return;}

		UILabel[] labels = gameObject.GetComponents<UILabel>();
		foreach(UILabel l in labels)
		{
			l.color = color;
		}
		UISprite[] sprites = gameObject.GetComponents<UISprite>();
		foreach(UISprite s in sprites)
		{
			s.color = color;
		}
		UITexture[] textures = gameObject.GetComponents<UITexture>();
		foreach(UITexture t in textures)
		{
			t.color = color;
		}
		UIButton[] buttons = gameObject.GetComponents<UIButton>();
		foreach(UIButton b in buttons) {
			b.ResetDefaultColor();
			b.defaultColor = color;
			b.hover = color;
			b.pressed = color;
		}
	}

	/// <summary>
	/// Only this object's own UISprite and UIButton are changed, not its children.
	/// </summary>
	public static void UpdateAllSprite(GameObject gameObject, string spriteName)
	{
		if(gameObject == null){return;}
		
		UISprite sprite = gameObject.GetComponent<UISprite>();
		if(sprite)
		{
			sprite.spriteName = spriteName;
		}
		UIButton button = gameObject.GetComponent<UIButton>();
		if(button)
		{
			// Every button state uses the same sprite, so hover, press or disable cannot swap it
			// back.
			button.hoverSprite = spriteName;
			button.pressedSprite = spriteName;
			button.normalSprite = spriteName;
			button.disabledSprite = spriteName;
		}
	}

	/// <summary>
	/// Hands the string unchanged to Application.OpenURL.
	/// </summary>
	public static void OpenLink(string url)
	{
		Application.OpenURL(url);
	}

	/// <summary>
	/// Adds a fixed hashtag after a space, URL-escapes the whole text, and opens a post-compose
	/// page with it.
	/// </summary>
	public static void TwitterSubmission(string defaultText = "")
	{
		// Hashtag
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(defaultText + " #hashtag"));
	}
	
	public static void LineSubmission(string defaultText = "")
	{
		// The text is escaped with an explicit UTF-8 encoding before being added to the share
		// endpoint's query.
		Application.OpenURL("http://line.naver.jp/Rmsg/text/?" + WWW.EscapeURL(defaultText, new System.Text.UTF8Encoding()));
	}
}
