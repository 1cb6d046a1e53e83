/*
 * Play-mode HUD that steps the health and durability bars and fades five node images between black
 * and white according to the pike's index. Each frame the durability bar is pointed at the pike's
 * current topper before it steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : GameEntity {
    internal SimpleHealthBar bar;
    internal SimpleDurabilityBar durability;

    internal ImageExtension node00, node01, node02, node03, node04;

    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        bar = (SimpleHealthBar)GetChildByID("health_bar");
        durability = (SimpleDurabilityBar)GetChildByID("durability_bar");

        node00 = (ImageExtension)GetChildByID("node00").GetExtensionByID("renderer");
        node01 = (ImageExtension)GetChildByID("node01").GetExtensionByID("renderer");
        node02 = (ImageExtension)GetChildByID("node02").GetExtensionByID("renderer");
        node03 = (ImageExtension)GetChildByID("node03").GetExtensionByID("renderer");
        node04 = (ImageExtension)GetChildByID("node04").GetExtensionByID("renderer");
    }

    public override void Step() {
        base.Step();
        durability.target = game.pikeman.pike.topper;
        bar.Step();
        durability.Step();

        // With relativeRefreshRatio 1, each node moves 10% of the way toward its target each
        // frame, so a red value of 0.5 with target 1 becomes 0.55.
        float magnitude = Mathf.Clamp01(0.1f * game.relativeRefreshRatio);

        // Node k targets white when pike.index >= k and black otherwise, so index 2 lights nodes
        // 0-2. The red channel serves as the current value because all three channels are set
        // equal.
        float n0 = node00.image.color.r + ((game.pikeman.pike.index >= 0 ? 1f : 0f) - node00.image.color.r) * magnitude;
        float n1 = node01.image.color.r + ((game.pikeman.pike.index >= 1 ? 1f : 0f) - node01.image.color.r) * magnitude;
        float n2 = node02.image.color.r + ((game.pikeman.pike.index >= 2 ? 1f : 0f) - node02.image.color.r) * magnitude;
        float n3 = node03.image.color.r + ((game.pikeman.pike.index >= 3 ? 1f : 0f) - node03.image.color.r) * magnitude;
        float n4 = node04.image.color.r + ((game.pikeman.pike.index >= 4 ? 1f : 0f) - node04.image.color.r) * magnitude;

        node00.SetColor(n0, n0, n0);
        node01.SetColor(n1, n1, n1);
        node02.SetColor(n2, n2, n2);
        node03.SetColor(n3, n3, n3);
        node04.SetColor(n4, n4, n4);
    }
}
