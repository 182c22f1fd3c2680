/*
 * Mission condition hooked in Init to the destroyed-obstacle event matching the inspector
 * difficulty: Easy to light, Normal to medium and Hard to hard.
 */
using UnityEngine;

public class DestroyObstaclesMissionCondition : MissionConditionBase
{
	[SerializeField]
	private Difficulty currenType;

	public override void Init ()
	{
		base.Init ();

		switch (currenType)
		{
			case Difficulty.Easy:
				StatisticManager.OnDestroyedLightObstacles += CheckoutMission;
				break;
			case Difficulty.Normal:
				StatisticManager.OnDestroyedMediumObstacles += CheckoutMission;
				break;
			case Difficulty.Hard:
				StatisticManager.OnDestroyedHardObstacles += CheckoutMission;
				break;
		}
	}

	/// <summary>
	/// Removing a handler that was never attached does nothing, so all three can be detached.
	/// </summary>
	private void OnDestroy ()
	{
		StatisticManager.OnDestroyedLightObstacles -= CheckoutMission;
		StatisticManager.OnDestroyedMediumObstacles -= CheckoutMission;
		StatisticManager.OnDestroyedHardObstacles -= CheckoutMission;
	}
}
