// Stand-in for the Unity player's prefab and scene art (Assets/Resources/**/*.prefab, the scenes' objects): what
// their components hold in arrays and lists, which the engine stand-in's placeholders cannot guess. Each entry
// fills one component type's arrays with placeholder children (Transform.Find on a placeholder makes them), as
// many as the code that reads them expects.
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace GamePlayerHost
{
    public static class Prefabs
    {
        /// <summary>Registers every entry with the engine stand-in (again after Engine.Reset()).</summary>
        public static void RegisterAll()
        {
            // UnitTopAction's buttons, in the order its getters read them (index 3 unused).
            PrefabContent.Register<UnitTopAction>(c => Set(c, "buttons", Children(c, "ComposeButton", "EvolutionButton",
                "SkillExtendButton", "Button3", "UnitAllListButton", "UnitSellButton", "UnitBookButton", "EditButton",
                "LimitOverButton", "PartyEquipButton", "AutoPartyEquipButton")));
            // A party's slots (UserPartyModel.MaxMember): positions under UnitPos (beside its StAllText), power labels
            // and campaign marks.
            PrefabContent.Register<UnitPartyStatusView>(v =>
            {
                int n = UserPartyModel.MaxMember;
                v.unitPosList = Numbered(v, "UnitPos/Pos", n);
                v.unitLabelList = Array.ConvertAll(Numbered(v, "UnitPos/Power", n), g => g.GetComponent<UILabel>());
                v.campaignUnitIconLIst = Numbered(v, "UnitPos/Campaign", n);
            });
        }

        static GameObject[] Children(Component c, params string[] names) =>
            Array.ConvertAll(names, n => c.transform.Find(n).gameObject);

        static GameObject[] Numbered(Component c, string prefix, int count)
        {
            var list = new GameObject[count];
            for (int i = 0; i < count; i++) list[i] = c.transform.Find(prefix + (i + 1)).gameObject;
            return list;
        }

        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }
}
