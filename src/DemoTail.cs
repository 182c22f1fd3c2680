using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A menu demo section: a Tail whose demo points lead the self-sailing boat.
/// </summary>
public class DemoTail : Tail
{
    [SerializeField]
    private Transform[] demoPoints;

    public List<Vector3> GetDemoMovementPoints()
    {
        return demoPoints.Select(point => point.position).ToList();
    }
}
