/*
 * Player body driven by the mouse: holding the left button adds forward force each physics step
 * and counts charge time, right click launches the pike's load, and each physics step turns the
 * body toward the reticule. hits lists the targets struck since the last left press.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pikeman : KillableEntity {
    public float chargeForce = 20f;

    internal Pike pike;
    internal bool isCharging;

    private float chargeTime;
    private List<KillableEntity> hits = new List<KillableEntity>();

    #region Entity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        pike = (Pike)GetChildByID("pike");
    }

    public override void Step() {
        base.Step();

        if (Input.GetMouseButtonDown(0)) {
            hits.Clear();
        }

        isCharging = Input.GetMouseButton(0);
        chargeTime = isCharging ? chargeTime + Time.deltaTime : 0f;

        if (Input.GetMouseButtonDown(1)) {
            pike.Launch();
        }
    }

    public override void FixedStep() {
        base.FixedStep();

        Vector3 toReticule = game.reticule.transform.position - transform.position;
        float diff = Mathf.Atan2(toReticule.y, toReticule.x) * Mathf.Rad2Deg - transform.eulerAngles.z;
        // Turn rate is three times the angle gap in degrees per second; a gap at or below -180
        // gains 360, so a heading of 350 with the reticule at 90 gives -260, which becomes 100.
        rb.rb.angularVelocity = (diff <= -180f ? diff + 360 : diff) * 3;

        if (isCharging) {
            rb.rb.AddForce(transform.right * chargeForce);
        }
    }
    #endregion

    public float GetChargeTime() {
        return chargeTime;
    }

    public float GetChargeMultiplier() {
        return 1f + chargeTime;
    }

    public void Hit(KillableEntity target) {
        hits.Add(target);
    }

    public bool HasHit(Transform t) {
        return hits.Exists(target => target.transform == t);
    }
}
