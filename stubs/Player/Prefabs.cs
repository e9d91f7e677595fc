// Stand-in for the Unity player's prefab assets (Assets/Resources/*.prefab): the few whose content the
// code relies on beyond a blank placeholder, registered with the engine stand-in's PrefabRegistry.
// A prefab's tweens call methods of its screen when they finish (set in the prefab, as nothing in the
// code adds them): PrefabEvent is that setting, added to the tween's onFinished on each copy.
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace GamePlayerHost
{
    public static class Prefabs
    {
        /// <summary>The battle's drops (BattleDropAction): the icon turns (Play) and then, at its end,
        /// StartPlayLate; the icon's flight to the counter (tween group EndDrop, PlayLate) ends in
        /// EndPoint, which counts the drop and removes it.</summary>
        public static readonly string[] Drops = { "UI/Battle/Drop/ItemDrop", "UI/Battle/Drop/UnitDrop", "UI/Battle/Drop/GoldDrop" };

        public static void RegisterAll()
        {
            foreach (var path in Drops) PrefabRegistry.Register(path, BuildDrop);
        }

        static void BuildDrop(GameObject go)
        {
            var type = Scenes.GameType("BattleDropAction");
            if (type == null) return;
            var drop = (MonoBehaviour)(go.GetComponent(type) ?? go.AddComponent(type));
            var icon = new GameObject("Icon");
            icon.transform.SetParent(go.transform, false);
            icon.AddComponent<UISprite>();
            var turn = icon.AddComponent<TweenRotation>();
            turn.duration = 0.5f;
            turn.enabled = false;
            var fly = icon.AddComponent<TweenPosition>();
            fly.tweenGroup = 3;
            fly.duration = 0.3f;
            fly.enabled = false;
            On(icon, turn, drop, "StartPlayLate");
            On(icon, fly, drop, "EndPoint");
        }

        static void On(GameObject go, UITweener tween, MonoBehaviour target, string method)
        {
            var e = go.AddComponent<PrefabEvent>();
            e.tween = tween;
            e.target = target;
            e.method = method;
        }
    }

    /// <summary>A tween's onFinished entry set in a prefab: target.method() when the tween ends.</summary>
    public class PrefabEvent : MonoBehaviour
    {
        public UITweener tween;
        public MonoBehaviour target;
        public string method;

        void Awake()
        {
            if (tween == null || target == null) return;
            var m = target.GetType().GetMethod(method, Type.EmptyTypes);
            var t = target;
            if (m != null) tween.AddOnFinished(() => m.Invoke(t, null));
        }
    }
}
