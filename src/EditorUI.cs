/*
 * Fills the editor's three dropdowns in two passes: Initialize finds the mode, texture and mask
 * selector children by id and their "dropdown" extensions, throwing if one is missing, and Finish
 * appends the editor's mode labels and the labels of its texture and mask samples.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EditorUI : GameEntity {
    internal DropdownExtension modeSelector;
    internal DropdownExtension textureSelector;
    internal DropdownExtension maskSelector;

    #region Entity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        modeSelector = (DropdownExtension)GetChildByID("mode_selector").GetExtensionByID("dropdown");
        textureSelector = (DropdownExtension)GetChildByID("texture_selector").GetExtensionByID("dropdown");
        maskSelector = (DropdownExtension)GetChildByID("mask_selector").GetExtensionByID("dropdown");
    }

    public override void Finish() {
        base.Finish();
        modeSelector.dropdown.AddOptions(new List<string>(game.editor.modeLabels));
        // Array order is kept, so option n names textures[n].
        textureSelector.dropdown.AddOptions(new List<string>(Array.ConvertAll(game.editor.textures, sample => sample.label)));
        maskSelector.dropdown.AddOptions(new List<string>(Array.ConvertAll(game.editor.masks, sample => sample.label)));
    }
    #endregion
}
