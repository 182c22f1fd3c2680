/*
 * Runs the mission chain formed by the MissionConditionBase components on this object. Only the
 * current mission, whose id is stored in PlayerPrefs, gets Init. When it reports done, the manager
 * marks it, moves on to the mission Next returns, shows the success popup, raises OnMissionChanged
 * and logs analytics. A stored id of mission count plus one means the chain is finished.
 */
using System;
using CustomTools.Extensions.Core.Array;
using CustomTools.Extensions.Core.Action;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    [SerializeField]
    private GuiMissionSucceessPopup missionSucceessPopup;
    public static event Action OnMissionChanged;

    private MissionConditionBase[] missions;
    private MissionConditionBase currentMission;

    private GuiMissionSucceessPopup MissionSucceessPopup
    {
        get { return missionSucceessPopup ?? (missionSucceessPopup = FindObjectOfType<GuiMissionSucceessPopup>()); }
    }

	public bool IsThereClaimedMissions {
		// True when some mission is done but not yet claimed.
		get { return  missions.Find(m => m.IsDone && !m.IsClaimed) != null; }
	}

    public MissionConditionBase CurrentMission
    {
        get
        {
            if (currentMission == null)
            {
                // The default of 1 picks the mission whose ID is 1.
                var id = PlayerPrefs.GetInt("CurrentMission", 1);
                currentMission = Missions.Find(m => m.ID == id);
            }
            return currentMission;
        }
        protected set
        {
            currentMission = value;
            PlayerPrefs.SetInt("CurrentMission", currentMission.ID);
        }
    }

    private bool AllMissionsComplete
    {
        // Completion is read from the stored id. For example, with 5 missions a value of 6 means
        // all are done, which matches only if ids run 1 to N.
        get { return PlayerPrefs.GetInt("CurrentMission", 1).Equals(Missions.Length + 1); }
    }

    void Awake()
    {
        Instance = this;
        MissionConditionBase.OnMissionDone += MissionDone;
        MissionConditionBase.OnMissionClaimed += MissionClaimed;
        
        // When finished, no condition is initialised, so none subscribes to statistics.
        if(AllMissionsComplete)
            return;
        
        CurrentMission.Init();
    }

    void OnDestroy()
    {
        MissionConditionBase.OnMissionDone -= MissionDone;
        MissionConditionBase.OnMissionClaimed -= MissionClaimed;
    }

    void Start()
    {
        missionSucceessPopup = FindObjectOfType<GuiMissionSucceessPopup>();
    }

    private void MissionDone(MissionConditionBase mission)
    {
        if (AllMissionsComplete)
        {
            MissionConditionBase.OnMissionDone -= MissionDone;
            return;
        }

        mission.IsDone = true;
        // If no mission follows, the stored id is pushed past the last one, so ID 5 becomes 6,
        // which AllMissionsComplete then reads as finished.
        var nextMission = Missions.Next(CurrentMission);
        
        if (nextMission != null)
        {
            CurrentMission = nextMission;
            CurrentMission.Init();
        }
        else
            PlayerPrefs.SetInt("CurrentMission", CurrentMission.ID + 1);
        
        MissionSucceessPopup.Show(mission.Description);
        OnMissionChanged.SafeInvoke();
		AnalyticsManager.Instance.LogMissionCompleted (mission.ID);
    }

    private void MissionClaimed(MissionConditionBase mission)
    {
        OnMissionChanged.SafeInvoke();
		AnalyticsManager.Instance.LogMissionClaimed (mission.ID);
    }

    public MissionConditionBase GetMissionById(int id)
    {
        return missions.Find(m => m.ID.Equals(id));
    }

    public MissionConditionBase[] Missions {
        get { return missions.IsNullOrEmpty() ? missions = GetComponents<MissionConditionBase>() : missions; }
    }
}
