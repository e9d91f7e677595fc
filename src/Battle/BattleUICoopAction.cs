/*
 * Runs the co-op battle's in-game UI from timers. InitStart refreshes the room info panel every
 * half second and starts a 10-second sync loop. It also drains two shared queues of room actions,
 * one log entry every 0.1 s and one stamp every 0.2 s, and turns each entry into a moving UI
 * object. The sync loop skips a tick while an earlier SyncBattleData coroutine is still running,
 * which isAsyncNet tracks. Awake keeps a single static Instance and destroys any earlier one.
 */
using UnityEngine;
using UniRx;
using System;

namespace Battle
{
    /// <summary>
    /// 協力バトルのゲーム内のUI
    /// </summary>
    public class BattleUICoopAction : MonoBehaviour
    {
        /// <summary>
        /// 外部射出クラス
        /// </summary>
        [System.Serializable]
        public class View
        {
            public BattleUIAction ba;
            public BattleUICoopRoomInfo roomInfo;
            public GameObject logPos;
            public GameObject stampPos;
        };
        [SerializeField]
        View view;

        public static BattleUICoopAction Instance = null;
        private void Awake()
        {
            if (Instance != null) GameObject.DestroyImmediate(Instance.gameObject);
            Instance = this;
        }

        /// <summary>
        /// 対戦のバトルのアップデート
        /// </summary>
        IDisposable battleAsyncDisposable;
        /// <summary>
        /// Calling this while the loop already runs does nothing. StopBattleAsync disposes the loop
        /// and clears the handle, so a later call can start it again.
        /// </summary>
        public void PlayBattleAsync()
        {
            if (battleAsyncDisposable != null) return;

            battleAsyncDisposable = Observable.Interval(TimeSpan.FromSeconds(10f)).Subscribe(_ =>
            {
                if (isAsyncNet) return;
                isAsyncNet = true;

                // Sync starts from the highest room action id already synced, with 2f passed as
                // the second argument. isAsyncNet is cleared when the coroutine observable emits
                // on completion, which lets the next tick sync again.
                var id = GameBattle.CoopManager.CoopGameBattle.MaxSyncUserRoomActionId;
                Observable.FromCoroutine(() => GameCore.instance.LoadC<QuizBattleCoopController>().SyncBattleData(id, 2f)).Subscribe(n => isAsyncNet = false).AddTo(gameObject);
            }).AddTo(gameObject);
        }
        public void StopBattleAsync()
        {
            if (battleAsyncDisposable != null)
            {
                battleAsyncDisposable.Dispose();
                battleAsyncDisposable = null;
            }
        }

        bool isAsyncNet = false;

        /// <summary>
        /// バトル開始時のUI表示
        /// </summary>
        public void InitStart()
        {
            SetUIForCoopData();
            Observable.Interval(System.TimeSpan.FromSeconds(0.5f)).Subscribe(_ => SetUIForCoopData()).AddTo(gameObject);

            PlayBattleAsync();

            Observable.Interval(System.TimeSpan.FromSeconds(0.1f)).Subscribe(_ => {
                var list = GameBattle.CoopManager.CoopGameBattle.ShowLogUserRoomActionList;
                if (list.IsEmpty()) return;

                // Taking only the head of the list each tick shows queued entries in order at a
                // steady pace rather than all at once.
                var m = list.GetAndRemove(0);
                if (m != null)
                {
                    UICoopLogMoveAction.Create(view.logPos, m);
                }
            }).AddTo(gameObject);

            Observable.Interval(System.TimeSpan.FromSeconds(0.2f)).Subscribe(_ => {
                var list = GameBattle.CoopManager.CoopGameBattle.ShowStampUserRoomActionList;
                if (list.IsEmpty()) return;

                var m = list.GetAndRemove(0);
                if (m != null)
                {
                    UICoopStampMoveAction.Create(view.stampPos, m);
                }
            }).AddTo(gameObject);
        }

        void SetUIForCoopData()
        {
            var bm = GameBattle.CoopManager;
            // Returns quietly before a co-op manager exists. The total player count is only
            // updated when MasterEvent is present, since it supplies maxEntries.
            if (bm == null) return;
            var me = bm.MasterEvent;
            var coop = bm.CoopGameBattle;

            //ダメージ倍率
            view.roomInfo.SetDamageRate(coop.GetDamageRate);
            //ゲーム参加中の人数
            view.roomInfo.SetNowPlayerNum(coop.GetNowBattleUserCount);
            //ゲーム参加人数
            if (me != null)
            {
                view.roomInfo.SetAllPlayerNum(coop.GetBattleUserCount, me.maxEntries);
            }

            //時間
            view.roomInfo.SetTime();
        }
    }
}
