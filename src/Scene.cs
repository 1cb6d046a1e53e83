/*
 * Builds the object tree in code: an inactive prefabs holder with a tile and a three-piece gib
 * set, then the game root holding the editor with its tile painter, a canvas with game and editor
 * UI, the camera, reticule, map, the pikeman with pike and heads, three enemies and a crate. Add
 * turns each object name into the id of every Entity on it, and classes find their children by
 * those ids, so these names must match the ids that GetChildByID calls ask for.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// What the Unity scene would hold: scene 0, built by the game's own code.
public class Scene {
    public static void Build() {
        GameObject prefabs = Add("prefabs", null, 0, 0);
        // With the holder inactive, everything below it is inactive in the hierarchy, so the tile
        // and gibs serve only as templates.
        prefabs.SetActive(false);
        Tile tile = Add("tile", prefabs, 0, 0, typeof(Tile), typeof(SpriteRenderer)).GetComponent<Tile>();
        GameObject gibs = Add("gibs", prefabs, 0, 0, typeof(GibCollection));
        foreach (var (x, y) in new[] { (-0.2f, -0.1f), (0.2f, -0.1f), (0f, 0.2f) }) {
            Body(Add("gib", gibs, x, y, typeof(Gib)), 0.1f, "Gib", "Untagged", 2f);
        }

        GameObject game = Add("game", null, 0, 0, typeof(Game));
        GameEditor editor = Add("editor", game, 0, 0, typeof(GameEditor)).GetComponent<GameEditor>();
        // Reads the map bytes relative to the program's base directory; File.ReadAllBytes throws
        // if the file is absent.
        editor.mapFile = new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets/Maps/default.bytes")));
        editor.textures = new[] { Sample("grass"), Sample("stone"), Sample("sand") };
        editor.masks = new[] { Sample("edge"), Sample("corner") };
        TilePainter painter = Add("tile_painter", editor.gameObject, 0, 0, typeof(TilePainter)).GetComponent<TilePainter>();
        painter.tilePrefab = tile;
        // Five UI-layer handles: a root at the centre and four placed half a unit left, right, up
        // and down.
        foreach (var (name, x, y) in new[] { ("root", 0f, 0f), ("left", -0.5f, 0f), ("right", 0.5f, 0f), ("up", 0f, 0.5f), ("down", 0f, -0.5f) }) {
            GameObject handle = Add(name, painter.gameObject, x, y, typeof(Entity), typeof(TransformExtension), typeof(Collider2D));
            handle.GetComponent<Collider2D>().radius = 0.2f;
            handle.layer = LayerMask.NameToLayer("UI");
        }
        Add("area", painter.gameObject, 0, 0, typeof(Entity), typeof(TransformExtension));

        GameObject canvas = Add("canvas", game, 0, 0, typeof(GameCanvas));
        GameObject gameUI = Add("game_ui", canvas, 0, 0, typeof(GameUI));
        SimpleHealthBar health = Add("health_bar", gameUI, 0, 0, typeof(SimpleHealthBar)).GetComponent<SimpleHealthBar>();
        Add("bar", health.gameObject, 0, 0, typeof(Entity), typeof(TransformExtension));
        Add("bar", Add("durability_bar", gameUI, 0, 0, typeof(SimpleDurabilityBar)), 0, 0, typeof(Entity), typeof(TransformExtension));
        // Creates node00 to node04, one unit apart along x.
        for (int i = 0; i < 5; i++) {
            Add("node0" + i, gameUI, i, 0, typeof(Entity), typeof(ImageExtension));
        }
        GameObject editorUI = Add("editor_ui", canvas, 0, 0, typeof(EditorUI));
        // Each control calls into the editor or the painter on change; the new value v is not
        // passed on.
        Add("mode_selector", editorUI, 0, 0, typeof(Entity), typeof(DropdownExtension)).GetComponent<Dropdown>().onValueChanged.AddListener(v => editor.UpdateModeIndex());
        Add("texture_selector", editorUI, 0, 0, typeof(Entity), typeof(DropdownExtension)).GetComponent<Dropdown>().onValueChanged.AddListener(v => painter.UpdateTextureIndex());
        Add("mask_selector", editorUI, 0, 0, typeof(Entity), typeof(DropdownExtension)).GetComponent<Dropdown>().onValueChanged.AddListener(v => painter.UpdateMaskIndex());
        Add("flip_x", editorUI, 0, 0, typeof(Entity), typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(v => editor.FlipX());
        Add("flip_y", editorUI, 0, 0, typeof(Entity), typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(v => editor.FlipY());
        Add("flip_xy", editorUI, 0, 0, typeof(Entity), typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(v => editor.FlipXY());
        // Children 2 to 5 of editor_ui are the mask selector and the three flip toggles, in the
        // order they were added above; hiding them leaves only the mode and texture selectors
        // shown.
        for (int i = 2; i < 6; i++) {
            editorUI.transform.GetChild(i).gameObject.SetActive(false);
        }

        GameObject camera = Add("camera", game, 0, 0, typeof(GameCamera));
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographicSize = 3.78f;
        Add("reticule", game, 0, 0, typeof(Reticule));
        Add("map", game, 0, 0, typeof(Entity));

        GameObject pikeman = Body(Add("pikeman", game, 0, 0, typeof(Pikeman)), 0.3f, "Default", "Pikeman", 2f);
        GameObject pike = Add("pike", pikeman, 0, 0, typeof(Pike));
        // Both heads sit 3.2 units along the pike; Pike.Initialize hides the wider mace head at
        // start.
        Add("pike_head", pike, 3.2f, 0, typeof(PikeHead), typeof(Collider2D)).GetComponent<Collider2D>().radius = 0.15f;
        Add("mace_head", pike, 3.2f, 0, typeof(MaceHead), typeof(Collider2D)).GetComponent<Collider2D>().radius = 0.3f;

        GameObject enemies = Add("enemy_container", game, 0, 0, typeof(Entity));
        Body(Add("eye", enemies, 6, 0, typeof(EnemyEntity)), 0.25f, "Enemy", "Monster", 1f);
        GameObject mace = Body(Add("mace", enemies, -2, 2.5f, typeof(MaceEnemy)), 0.25f, "Enemy", "Monster", 2f);
        // isCap makes the mace the last thing a pike can hold.
        mace.GetComponent<MaceEnemy>().isCap = true;
        mace.GetComponent<MaceEnemy>().armorRatio = 0.4f;
        mace.GetComponent<Rigidbody2D>().mass = 2;
        // With no Rigidbody2D of its own, the ball's contacts count for the mace's body, and it
        // takes the mace's layer.
        GameObject ball = Add("ball", mace, 0.35f, 0, typeof(Collider2D));
        ball.layer = mace.layer;
        ball.GetComponent<Collider2D>().radius = 0.15f;
        ball.GetComponent<Collider2D>().sharedMaterial = new PhysicsMaterial2D();
        BossEnemy boss = Body(Add("boss", enemies, 0, -6, typeof(BossEnemy)), 0.25f, "Enemy", "Monster", 1f).GetComponent<BossEnemy>();
        boss.armorRatio = 0.5f;
        boss.health = 300;
        boss.size = 2;
        // The health bar follows the boss, whose size of 2 takes two pike slots.
        health.target = boss;

        GameObject obstacles = Add("obstacle_container", game, 0, 0, typeof(Entity));
        // The crate's gibPrefab is the gib set under the inactive prefabs holder.
        Body(Add("crate", obstacles, -5, -1, typeof(ObstacleEntity)), 0.4f, "Default", "Untagged", 3f).GetComponent<ObstacleEntity>().gibPrefab = gibs.GetComponent<GibCollection>();
    }

    /// <summary>
    /// Components are added in the order given, and every Entity among them, whatever its subtype,
    /// takes name as its id.
    /// </summary>
    static GameObject Add(string name, GameObject parent, float x, float y, params Type[] components) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        foreach (Type type in components) {
            go.AddComponent(type);
        }
        foreach (Entity entity in go.GetComponents<Entity>()) {
            entity.id = name;
        }
        return go;
    }

    /// <summary>
    /// Adds the circle collider but expects a Rigidbody2D to be on the object already, so only
    /// types that bring one can be passed; otherwise the drag line throws.
    /// </summary>
    static GameObject Body(GameObject go, float radius, string layer, string tag, float drag) {
        go.AddComponent<Collider2D>().radius = radius;
        go.GetComponent<Rigidbody2D>().drag = drag;
        go.layer = LayerMask.NameToLayer(layer);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Each sample gets a new 16x16 texture, and its sprite, texture and label all share the one
    /// name.
    /// </summary>
    static SpriteSample Sample(string label) {
        return new SpriteSample { label = label, sprite = new Sprite { name = label, texture = new Texture2D(16, 16) { name = label } } };
    }
}
