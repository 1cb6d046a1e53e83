/*
 * Editor part whose parent must be a GameEditor, or the cast in Initialize throws.
 */
using UnityEngine;

public class EditorEntity : GameEntity {
    internal GameEditor editor;

    #region Entity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        editor = (GameEditor)parent;
    }
    #endregion
}
