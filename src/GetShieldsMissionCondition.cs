using UnityEngine;

public class GetShieldsMissionCondition : MissionConditionBase
{
	[SerializeField]
	private ShieldsMissionType shieldsMissionType;

	public override void Init()
	{
		base.Init();

		// Normal counts shields picked up. Any other type counts shields picked up while
		// already shielded.
		if (shieldsMissionType == ShieldsMissionType.Normal)
		{
			StatisticManager.OnGetShields += CheckoutMission;
		}
		else
		{
			StatisticManager.OnGetShieldUsingShield += CheckoutMission;
		}
	}

	private void OnDestroy()
	{
		StatisticManager.OnGetShields -= CheckoutMission;
		StatisticManager.OnGetShieldUsingShield -= CheckoutMission;
	}
}
