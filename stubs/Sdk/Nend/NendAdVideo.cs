// Stand-in for the nend ad SDK's video ads (NendUnityPlugin.AD.Video.NendAdVideo): a plain
// version that loads and plays at once with no picture and reports each step to the handlers the
// callers add. The project's own side of the SDK stays in src/NendUnityPlugin.
using System;

namespace NendUnityPlugin.AD.Video
{
    public abstract class NendAdVideo
    {
        public event Action<NendAdVideo> AdLoaded;
        public event Action<NendAdVideo, int> AdFailedToLoad;
        public event Action<NendAdVideo> AdFailedToPlay;
        public event Action<NendAdVideo> AdStarted;
        public event Action<NendAdVideo> AdClosed;

        bool loaded;
        bool released;

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Loads the ad: with nothing to fetch, it is ready at once.</summary>
        public void Load()
        {
            if (released)
            {
                AdFailedToLoad?.Invoke(this, 1);
                return;
            }
            loaded = true;
            AdLoaded?.Invoke(this);
        }

        /// <summary>Plays the loaded ad to its end with no picture: started, watched through, closed.</summary>
        public void Show()
        {
            if (!loaded)
            {
                AdFailedToPlay?.Invoke(this);
                return;
            }
            loaded = false;
            AdStarted?.Invoke(this);
            OnWatched();
            AdClosed?.Invoke(this);
        }

        /// <summary>Called when a play has been watched to its end, before the close.</summary>
        protected virtual void OnWatched()
        {
        }

        public void Release()
        {
            released = true;
            loaded = false;
        }
    }
}
