/*
 * Holds the play-mode and editor UI children and steps both every frame, whichever is visible.
 * Game.SetMode switches which one is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCanvas : Entity {
    internal Entity gameUI;
    internal EditorUI editorUI;

    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        gameUI = GetChildByID("game_ui");
        editorUI = (EditorUI)GetChildByID("editor_ui");
    }

    public override void Step() {
        gameUI.Step();
        editorUI.Step();
    }
}
