/*
 * Singleton over the inspector-set coast boat list, offering lookup by Number and a filter for
 * boats still locked and not reserved for daily or advertising rewards.
 */
using UnityEngine;
using UnityEngine.Events;
using CustomTools.Extensions.Core.Array;

public class BoatManager : MonoBehaviour
{
    public static BoatManager Instanse;
    public static int DAILY_BOAT_NUMBER = 1;

    public enum BoatType
    {
        Daily,
        Coast,
        Advertizing
    }

    [SerializeField]
    private Boat[] coastBoats = new Boat[0];

    public Boat[] CoastBoats
    {
        get { return coastBoats; }
    }

    void Awake()
    {
        // Each Awake overwrites Instanse, so the last manager to wake wins.
        Instanse = this;
    }

    public Boat GetBoat(int number)
    {
        return coastBoats.Find(boat => boat.Number == number);
    }

    public Boat[] GetFreeBoats()
    {
        return coastBoats.FindAll(boat => !boat.IsUnlocked() && !boat.ForDaily && !boat.ForAdvertizing);
    }
}
