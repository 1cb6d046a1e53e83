/*
 * Each step, moves to the pikeman's position plus game.mousePosition.
 */
using UnityEngine;

public class Reticule : GameEntity {
    #region Entity Overrides
    public override void Step() {
        base.Step();
        transform.position = game.pikeman.transform.position + game.mousePosition;
    }
    #endregion
}
