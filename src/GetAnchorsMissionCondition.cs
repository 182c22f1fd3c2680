/// <summary>
/// Mission condition fed by StatisticManager's anchor event between Init and OnDestroy.
/// </summary>
public class GetAnchorsMissionCondition : MissionConditionBase
{
	public override void Init ()
	{
		base.Init ();

		StatisticManager.OnGetAnchors += CheckoutMission;
	}

	private void OnDestroy ()
	{
		StatisticManager.OnGetAnchors -= CheckoutMission;
	}
}
