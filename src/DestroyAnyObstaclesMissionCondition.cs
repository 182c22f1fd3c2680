/// <summary>
/// Mission condition for destroyed obstacles of any kind. Init hooks the in-row event if
/// inRowCondition is set, or the total event otherwise.
/// </summary>
public class DestroyAnyObstaclesMissionCondition : MissionConditionBase
{
    public override void Init()
    {
        base.Init();

        if (inRowCondition)
        {
            StatisticManager.OnDestroyedAnyObstaclesInRow += CheckoutMission;
        }
        else
        {
            StatisticManager.OnDestroyedAnyObstacles += CheckoutMission;    
        }
    }

    private void OnDestroy()
    {
        StatisticManager.OnDestroyedAnyObstaclesInRow -= CheckoutMission;
        StatisticManager.OnDestroyedAnyObstacles -= CheckoutMission;
    }
}
