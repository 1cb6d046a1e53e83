/*
 * Carries skewered enemies: Attach parents a PierceableEntity to the pike in a line along the
 * shaft with its physics off, and Launch returns all of them to the enemy container flying forward
 * at launchSpeed, then empties the stack. A cap on top swaps the pike head for the mace head.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pike : GameEntity {
    public float launchSpeed = 12f;

    internal PierceableEntity topper;
    internal int index = -1;

    private List<PierceableEntity> attached = new List<PierceableEntity>();
    private GameObject pikeHead;
    private GameObject maceHead;

    #region Entity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        pikeHead = GetChildByID("pike_head").gameObject;
        maceHead = GetChildByID("mace_head").gameObject;
        maceHead.SetActive(false);
    }
    #endregion

    public void Attach(PierceableEntity entity) {
        // index is the top filled slot and -1 when empty: sizes 1 then 2 give index 0 then 2; an
        // entity fits only while index + size stays at most 4, and nothing fits on top of a cap.
        if (index + entity.size <= 4 && (topper == null || !topper.isCap)) {
            index += entity.size;
            entity.transform.parent = transform;
            entity.transform.localPosition = new Vector3(0.6f + 0.55f * index, 0f);
            entity.transform.rotation = transform.rotation;
            entity.rb.Simulate(false);
            attached.Add(entity);
            topper = entity;

            pikeHead.SetActive(!entity.isCap);
            maceHead.SetActive(entity.isCap);
        }
    }

    public void Launch() {
        foreach (PierceableEntity entity in attached) {
            entity.transform.parent = game.enemies.transform;
            entity.rb.Simulate(true);
            entity.rb.rb.velocity = transform.right * launchSpeed;
            entity.isLaunching = true;
        }

        attached.Clear();
        topper = null;
        index = -1;
        pikeHead.SetActive(true);
        maceHead.SetActive(false);
    }
}
