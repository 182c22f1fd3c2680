/// <summary>
/// Mission condition fed by StatisticManager's points updates between Init and OnDestroy.
/// </summary>
public class GetPointsMissionCondition : MissionConditionBase
{
	public override void Init ()
	{
		base.Init ();

		StatisticManager.OnPointsUpdate += CheckoutMission;
	}

	private void OnDestroy ()
	{
		StatisticManager.OnPointsUpdate -= CheckoutMission;
	}
}
