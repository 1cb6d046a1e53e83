/*
 * Base node of the game's object tree. Initialize stores the parent, initializes and lists the
 * Extension components on this object, then initializes each direct child transform that carries
 * an Entity, so one call on the root sets up the whole tree below it; Finish then walks the same
 * children. Lookups by id or by transform search direct children only and give null when nothing
 * matches, and GetRootEntity climbs parents until it reaches one whose parent is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity : MonoBehaviour, ISteppable, IPauseable {
    public string id;
    internal Entity parent;

    internal List<Extension> extensions = new List<Extension>();
    internal List<Entity> children = new List<Entity>();

    public virtual void Initialize(Entity parent) {
        this.parent = parent;

        foreach (Extension extension in GetComponents<Extension>()) {
            extension.Initialize(this);
            extensions.Add(extension);
        }

        // A child transform without an Entity is skipped along with all its descendants, even
        // those that carry an Entity.
        foreach (Transform t in transform) {
            Entity child = t.GetComponent<Entity>();
            if (child != null) {
                child.Initialize(this);
                children.Add(child);
            }
        }
    }

    public virtual void Finish() {
        foreach (Entity child in children) {
            child.Finish();
        }
    }

    #region ISteppable Overrides
    public virtual void Step() {

    }

    public virtual void FixedStep() {

    }
    #endregion

    #region IPauseable Overrides
    /// <summary>
    /// Pauses only this entity's extensions; children are reached through PauseChildren.
    /// </summary>
    public virtual void Pause() {
        foreach (Extension extension in extensions) {
            extension.Pause();
        }
    }

    public virtual void UnPause() {
        foreach (Extension extension in extensions) {
            extension.UnPause();
        }
    }
    #endregion

    public Entity GetChildByID(string id) {
        return children.Find(child => child.id == id);
    }

    public Entity GetChildByTransform(Transform t) {
        return children.Find(child => child.transform == t);
    }

    public Extension GetExtensionByID(string id) {
        return extensions.Find(extension => extension.id == id);
    }

    public Entity GetRootEntity() {
        return parent == null ? this : parent.GetRootEntity();
    }

    public void StepChildren() {
        children.ForEach(child => child.Step());
    }

    public void FixedStepChildren() {
        children.ForEach(child => child.FixedStep());
    }

    public void PauseChildren() {
        children.ForEach(child => child.Pause());
    }

    public void UnPauseChildren() {
        children.ForEach(child => child.UnPause());
    }
}
