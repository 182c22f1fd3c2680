/*
 * Drives a police boat along the waypoints passed to InitMovePoints toward the current player.
 * Inside distanceToLerp it slows down and tilts its sprites toward 50 degrees. It raises OnEndMove
 * when it is within 2 units of the player or its speed rounds to zero. While the status is Police,
 * it also sets the police sound from its distance to the player. The player is read from
 * GameController every frame, so one must exist.
 */
using System;
using System.Collections.Generic;
using CustomTools.Extensions.Core.Action;
using UnityEngine;

public class PoliceBoatController : MonoBehaviour
{
    public event Action OnEndMove;

    [SerializeField] private ParticleSystem boatBubblesParticleSystem;
    [SerializeField] private Transform shipRot;
    [SerializeField] private Transform ship;
    [SerializeField] private Transform shipBulk;
    [SerializeField] private Transform shipShadow;

    [SerializeField] private TrailRenderer trailRenderer;

    [SerializeField] private float speed = 10f;
    [SerializeField] private float distanceToLerp = 5f;
    [SerializeField] private float rotSpeed = 7f;
    [SerializeField] private float stopingSpeed = 5f;
    private Vector3 nearestPos = Vector3.zero;

    private float currentSpeed;
    private float rotationPower;

    private Transform cachedTransform;
    private List<Vector3> targetPositions = new List<Vector3>();

    private void Awake()
    {
        trailRenderer.enabled = false;
        trailRenderer.time = 0;
        cachedTransform = transform;
    }

    public void InitMovePoints(Vector3[] positions)
    {
        currentSpeed = speed;
        // The turn rate is fixed here at 22 regardless of inspector values.
        rotationPower = 22f;
        
        cachedTransform.position = positions[0];
        // Keeps the trail hidden for 0.5 seconds so teleporting to the first point draws no
        // streak.
        StartCoroutine(ReswitchTrailAfterOneFrame());
        
        for (var i = 0; i < positions.Length; i++)
        {
            targetPositions.Add(positions[i]);
        }
    }

    private System.Collections.IEnumerator ReswitchTrailAfterOneFrame()
    {
        trailRenderer.time = 0;
        yield return new WaitForSeconds(0.5f);
        trailRenderer.time = 0.5f;
        trailRenderer.enabled = true;
    }

    private void Update()
    {
        if (GameController.Instance.CurrentGameStatus == GameStatus.Police )
        {
            // The level passed is 2 / distance; for example, 4 units gives 0.5 and 1 unit gives 2.
            SoundController.Instance.PlayPoliceSound(2f / Vector3.Distance(GameController.Instance.CurrentPlayer.CachedTransform.position, cachedTransform.position));
        }
            
        // Stops advancing within 1 unit of the player.
        if(Vector3.Distance(GameController.Instance.CurrentPlayer.CachedTransform.position, cachedTransform.position) >= 1)
        {
            cachedTransform.position =
                cachedTransform.position + ship.up.normalized * currentSpeed * Time.deltaTime;
            // Reads the front waypoint, so the list must not empty while the boat is still more
            // than 1 unit away.
            var dir = targetPositions[0] - ship.position;
            ship.up = Vector3.Lerp(ship.up, dir, Time.deltaTime * rotationPower);
            shipBulk.localEulerAngles = ship.localEulerAngles;
            shipShadow.localEulerAngles = ship.localEulerAngles;
            if (Vector3.Distance(cachedTransform.position, targetPositions[0]) <= 0.75f)
            {
                targetPositions.RemoveAt(0);
            }
        }
        
        // This fires on every frame the condition holds, not once, so subscribers receive repeated
        // calls.
        if(Vector3.Distance(GameController.Instance.CurrentPlayer.CachedTransform.position, cachedTransform.position) <= 2f || Mathf.RoundToInt(currentSpeed) <= 0)
        {
            boatBubblesParticleSystem.Stop();
            OnEndMove.SafeInvoke();
        }
        if (Vector3.Distance(GameController.Instance.CurrentPlayer.CachedTransform.position, cachedTransform.position) <= distanceToLerp)
        {
            // Speed loses about stopingSpeed × deltaTime of its value per frame; with 5 and 0.02
            // that is about 10%.
            currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * stopingSpeed);
            // Each layer's first child eases its z angle toward 50 degrees at rotSpeed, giving a
            // tilt as the boat stops.
            ship.GetChild(0).localEulerAngles = Vector3.Lerp(ship.GetChild(0).localEulerAngles, new Vector3(ship.GetChild(0).localEulerAngles.x ,ship.GetChild(0).localEulerAngles.y, 50f), rotSpeed * Time.deltaTime);
            shipBulk.GetChild(0).localEulerAngles = Vector3.Lerp(shipBulk.GetChild(0).localEulerAngles, new Vector3(shipBulk.GetChild(0).localEulerAngles.x ,shipBulk.GetChild(0).localEulerAngles.y, 50f), rotSpeed * Time.deltaTime);
            shipShadow.GetChild(0).localEulerAngles = Vector3.Lerp(shipShadow.GetChild(0).localEulerAngles, new Vector3(shipShadow.GetChild(0).localEulerAngles.x ,shipShadow.GetChild(0).localEulerAngles.y, 50f), rotSpeed * Time.deltaTime);
        }
     
    }
}
