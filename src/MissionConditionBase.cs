/*
 * Base for mission conditions. Subclasses hook CheckoutMission to a StatisticManager event in
 * Init. Each time the reported amount reaches conditionCount, the statistics are reset and one
 * completion is counted. After times completions it raises OnMissionDone. Progress, done and
 * claimed flags live in PlayerPrefs keyed by id, so two missions sharing an id share that state.
 */
using System;
using UnityEngine;
using CustomTools.Extensions.Core.Action;

[Serializable]
public class MissionConditionBase : MonoBehaviour
{
    [SerializeField]
    protected int id;
    [SerializeField]
    protected string descriptionKey;
    [SerializeField]
    protected int reward;

    [SerializeField]
    protected int times;

    [SerializeField]
    protected int conditionCount;
    [SerializeField]
    protected bool inRowCondition;

    public static event Action<MissionConditionBase> OnMissionDone;
    public static event Action<MissionConditionBase> OnMissionClaimed;

    protected int currentTimes;
    protected int currentConditionCount;

    public int CurrentTimes
    {
        get
        {
            // Reads PlayerPrefs on every access and refreshes the cached field. An unset key gives
            // 0.
            return currentTimes = PlayerPrefs.GetInt("Mission " + id + "times");
        }
        set
        {
            currentTimes = value;
            PlayerPrefs.SetInt("Mission " + id + "times", currentTimes);
        }
    }

    public virtual bool IsDone
    {
        get { return PlayerPrefs.GetInt("Mission is done " + id).Equals(1); }
        set
        {
            // Assigning false does nothing, so once stored the flag stays set.
            if (value)
            {
                // Fills the progress counter so that TimesCount shows times/times.
                CurrentTimes = Times;
                PlayerPrefs.SetInt("Mission is done " + id, 1);
            }
        }
    }

    public virtual bool IsClaimed
    {
        get { return PlayerPrefs.GetInt("Mission is claimed " + id).Equals(1); }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("Mission is claimed " + id, 1);
            }
        }
    }

    public void Claim()
    {
        OnMissionClaimed.SafeInvoke(this);
    }

    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    public string DecsriptionKey
    {
        get { return descriptionKey; }
    }

    public virtual string Description
    {
        get
        {
            return string.Format(LocalizationManager.GetText(descriptionKey), conditionCount) + TimesCount;
        }
    }

    public virtual string TimesCount
    {
        // With times 3 and two completions, this yields " (2/3)". Single-run missions add nothing.
        get { return times > 1 ? " (" + CurrentTimes + "/" + times + ")" : String.Empty; }
    }

    public int Reward
    {
        get { return reward; }
    }

    public int Times
    {
        get { return times; }
    }

    public int ConditionCount
    {
        get { return conditionCount; }
    }
    public virtual void Init()
    {

    }

    protected virtual void Done()
    {
        OnMissionDone.SafeInvoke(this);

    }

    protected virtual bool CheckTimesCount()
    {
        // A single-run mission completes on its first success.
        if (times == 1)
        {
            CurrentTimes = 1;
            return true;
        }
        CurrentTimes++;

        // Uses an equality check, so with times 3 the mission finishes on the third success.
        return CurrentTimes == times;
    }

    protected virtual void CheckoutMission(int currentAmount)
    {
        if (IsDone)
            return;

        if (currentAmount >= ConditionCount)
        {
            // The reset comes before counting, so each repetition starts from fresh statistics.
            StatisticManager.Instance.ResetStatictic();
            if (CheckTimesCount())
            {
                Done();
            }
        }
    }
}
