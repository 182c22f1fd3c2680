/*
 * Forwards this object's 2D collisions to OnObjectCollision subscribers. Every collision enter is
 * forwarded, and so is each stay frame against the "Coast" layer. SetActive toggles the
 * PolygonCollider2D fetched in Awake.
 */
using System;
using CustomTools.Extensions.Core.Action;
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    public event Action<Collision2D> OnObjectCollision;

    private PolygonCollider2D polygonCollider2D;

    private void Awake()
    {
        polygonCollider2D = GetComponent<PolygonCollider2D>();
    }

    public void SetActive(bool isActive)
    {
        polygonCollider2D.enabled = isActive;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        OnObjectCollision.SafeInvoke(other);
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (LayerMask.LayerToName(other.gameObject.layer) == "Coast")
        {
            OnObjectCollision.SafeInvoke(other);
        }
    }

}
