/*
 * Component attached beside an Entity; Initialize, Pause and UnPause are empty hooks that
 * subclasses override.
 */
using UnityEngine;

public class Extension : MonoBehaviour, IPauseable {
    public string id;

    public virtual void Initialize(Entity parent) {

    }

    #region IPauseable Overrides
    public virtual void Pause() {

    }

    public virtual void UnPause() {

    }
    #endregion
}
