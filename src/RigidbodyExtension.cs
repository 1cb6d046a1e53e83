/*
 * Wraps the entity's Rigidbody2D: Pause turns simulation off, while the simulated field remembers
 * the wanted state that UnPause restores.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class RigidbodyExtension : Extension
{
    internal Rigidbody2D rb;

    private bool simulated = true;

    public override void Initialize(Entity parent)
    {
        base.Initialize(parent);
        id = "rigidbody";
        rb = GetComponent<Rigidbody2D>();
    }

    public override void Pause()
    {
        base.Pause();
        rb.simulated = false;
    }

    public override void UnPause()
    {
        base.UnPause();
        rb.simulated = simulated;
    }

    /// <summary>
    /// Called while paused, this takes effect at once rather than waiting for UnPause.
    /// </summary>
    public void Simulate(bool value)
    {
        simulated = value;
        rb.simulated = value;
    }
}
