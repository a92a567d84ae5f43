/*
 * Keeps one lazily created instance that does nothing until Init hooks it to the messenger. After
 * that, each accepted daily-task reply replaces the stored list and broadcasts how many tasks are
 * still below their target. A PVP-complete event raises the progress of the matching stored tasks
 * in place and sends those tasks to be committed.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the daily tasks of the last get_task answer (G2U_RespondDT) and tells the home screen's
/// task badge how many are not yet complete. A finished PVP match counts toward the PVP task and
/// is committed to the server.
/// </summary>
public class MissionController
{
    private static MissionController instance;

    private List<MissionData> missions_ = new List<MissionData>();

    public static MissionController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MissionController();
            }
            return instance;
        }
    }

    public void Init()
    {
        // Each handler is removed before it is added, so that calling Init again leaves one
        // registration rather than two.
        Messenger.RemoveListener<NetWorkHttpError, List<MissionData>>(FWEventType.G2U_RespondDT, onRespondDailyTask);
        Messenger.AddListener<NetWorkHttpError, List<MissionData>>(FWEventType.G2U_RespondDT, onRespondDailyTask);
        Messenger.RemoveListener<DailyTask_EventType_PVPComplete>(FWEventType.U2U_CommitDailyTask_PVPComplete, onPVPComplete);
        Messenger.AddListener<DailyTask_EventType_PVPComplete>(FWEventType.U2U_CommitDailyTask_PVPComplete, onPVPComplete);
    }

    public int GetUnCompleteCount()
    {
        int count = 0;
        foreach (MissionData mission in missions_)
        {
            // A task is open while its progress is under its target, so 2 of 3 counts and 3 of 3
            // does not; an empty list gives 0.
            if (mission.missionCompleteCount < mission.missionCount)
            {
                count++;
            }
        }
        return count;
    }

    void onRespondDailyTask(NetWorkHttpError error, List<MissionData> listTask)
    {
        // On an error or a null list, the previous list stays and no count is broadcast.
        if (error.nCode != 0 || listTask == null)
        {
            return;
        }
        // The reply's list is stored by reference, so the increments in onPVPComplete change those
        // same MissionData objects.
        missions_ = listTask;
        Messenger.Broadcast<int>(FWEventType.U2U_RefreshMissionUnCompleteCount, GetUnCompleteCount());
    }

    void onPVPComplete(DailyTask_EventType_PVPComplete info)
    {
        List<MissionData> listCommit = new List<MissionData>();
        foreach (MissionData mission in missions_)
        {
            // Only tasks still under target are raised, so progress never passes missionCount: 2
            // of 3 becomes 3 of 3 and is committed, while 3 of 3 is left alone and not sent.
            if (mission.dailyTaskType == DailyTaskType.PVPComplete && mission.missionCompleteCount < mission.missionCount)
            {
                mission.missionCompleteCount++;
                listCommit.Add(mission);
            }
        }
        // No commit goes out when no open PVP task is stored, including before the first reply
        // arrives.
        if (listCommit.Count > 0)
        {
            Messenger.Broadcast<List<MissionData>>(FWEventType.U2G_CommitDT, listCommit);
        }
    }
}
