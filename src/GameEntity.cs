/*
 * Base for entities that need the Game: Initialize caches the root entity, cast to Game.
 */
using UnityEngine;

public class GameEntity : Entity {
    internal Game game;

    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        game = (Game)GetRootEntity();
    }
}
