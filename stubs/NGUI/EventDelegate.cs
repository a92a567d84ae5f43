// Stand-in for NGUI's EventDelegate: a callback held in the List<EventDelegate> lists of buttons, toggles and tweens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public bool Execute()
    {
        if (callback == null) return false;
        callback();
        return true;
    }

    /// <summary>Runs every delegate of the list; one that a callback adds meanwhile waits for the next run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }

    /// <summary>Appends the callback unless the list already holds it; returns the list's delegate for it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.callback == callback) return del;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null || list.Contains(ev)) return;
        list.Add(ev);
    }

    /// <summary>Makes the callback the list's only delegate.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        list.Add(new EventDelegate(callback));
    }
}
