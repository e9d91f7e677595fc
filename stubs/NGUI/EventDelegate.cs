// Stand-in for NGUI (EventDelegate): a callback kept in NGUI's delegate lists (onClick, onChange, onFinished...).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    // Two delegates are the same when they call the same method on the same object, as a
    // freshly made EventDelegate(OnPlay) must match the one added earlier.
    public override bool Equals(object obj)
    {
        if (obj is EventDelegate other)
        {
            if (mCallback == null || other.mCallback == null) return ReferenceEquals(mCallback, other.mCallback);
            return mCallback.Equals(other.mCallback);
        }
        return false;
    }

    public override int GetHashCode() => mCallback == null ? 0 : mCallback.GetHashCode();

    /// <summary>Calls every delegate of the list; the list may change while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var del in list.ToArray())
            if (del != null) del.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        Add(list, del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return;
        if (!list.Contains(del)) list.Add(del);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
}
