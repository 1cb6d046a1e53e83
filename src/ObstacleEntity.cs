/*
 * Killable obstacle with its own gib container, created hidden during Initialize. On Kill it hides
 * itself and shows the container at its own pose and scale. Pause and unpause are passed on to the
 * container's children.
 */
using UnityEngine;

public class ObstacleEntity : KillableEntity {
    public Entity gibPrefab;
    internal GibCollection gibContainer;

    #region KillableEntity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        gibContainer = (GibCollection)Instantiate(gibPrefab);
        gibContainer.gameObject.SetActive(false);
        // The container is initialized with no parent, while inactive.
        gibContainer.Initialize(null);
    }

    public override void Kill() {
        base.Kill();
        Gibbify();
    }
    #endregion

    /// <summary>
    /// The pose and scale are copied before the container is activated, so the pieces appear where
    /// the obstacle stood.
    /// </summary>
    public void Gibbify() {
        gameObject.SetActive(false);
        gibContainer.transform.position = transform.position;
        gibContainer.transform.rotation = transform.rotation;
        gibContainer.transform.localScale = transform.localScale;
        gibContainer.gameObject.SetActive(true);
    }

    #region Entity Overrides
    public override void Pause() {
        base.Pause();
        gibContainer.PauseChildren();
    }

    public override void UnPause() {
        base.UnPause();
        gibContainer.UnPauseChildren();
    }
    #endregion
}
