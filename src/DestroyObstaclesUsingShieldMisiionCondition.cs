/// <summary>
/// Mission condition fed by barrel-destroyed-with-shield events between Init and OnDestroy.
/// </summary>
public class DestroyObstaclesUsingShieldMisiionCondition : MissionConditionBase
{
	public override void Init ()
	{
		base.Init ();

		StatisticManager.OnDestroyBarrelWithShield += CheckoutMission;
    }

	private void OnDestroy ()
	{
		StatisticManager.OnDestroyBarrelWithShield -= CheckoutMission;
	}
}
