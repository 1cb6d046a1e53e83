using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests {
    static PierceableEntity Enemy(Game game, string id) => (PierceableEntity)game.enemies.GetChildByID(id);

    [Fact]
    public void ChargeDamagesKnocksBackAndSkewersAnEnemy() {
        Game game = Run.Start();
        PierceableEntity eye = Enemy(game, "eye");
        eye.health = 20;
        eye.transform.position = new Vector3(6, 0.3f);
        Run.Do("hold mouse 0");
        Assert.True(Run.Until(() => eye.health < 20));
        float full = 25f * game.pikeman.GetChargeMultiplier();
        Assert.True(full > 25f);
        Assert.InRange(20 - eye.health, full * 0.5f, full * 0.9f);
        Assert.True(eye.rb.rb.velocity.x > 0);
        Assert.Equal(0, game.pikeman.pike.index);
        Assert.Same(eye, game.pikeman.pike.topper);
        Assert.Equal(game.pikeman.pike.transform, eye.transform.parent);
        Assert.False(eye.rb.rb.simulated);
    }

    [Fact]
    public void PikeHeadDamageDependsOnKindArmourAndMaterial() {
        Game game = Run.Start();
        PikeHead head = (PikeHead)game.pikeman.pike.GetChildByID("pike_head");
        MaceEnemy mace = (MaceEnemy)Enemy(game, "mace");
        PierceableEntity boss = Enemy(game, "boss");
        Collider2D ball = mace.transform.GetChild(0).GetComponent<Collider2D>();
        Collider2D body = mace.GetComponent<Collider2D>();

        mace.Damage(1);
        head.HurtEnemy(mace, new Collision2D { collider = ball, transform = mace.transform }, 1f);
        Assert.Equal(74f, mace.health, 3);
        Assert.False(mace.isAttacking);
        head.HurtEnemy(mace, new Collision2D { collider = body, transform = mace.transform }, 0.5f);
        Assert.Equal(74f - 12.5f * 0.6f, mace.health, 3);
        Assert.True(mace.rb.rb.velocity.x > 0);

        head.HurtEnemy(boss, new Collision2D { collider = boss.GetComponent<Collider2D>(), transform = boss.transform }, 1f);
        head.HurtEnemy(boss, new Collision2D { collider = ball, transform = boss.transform }, 1f);
        Assert.Equal(300f - 25f - 12.5f, boss.health, 3);
        Assert.Equal(-1, game.pikeman.pike.index);
    }

    [Fact]
    public void PikeHoldsFiveSlotsAndNothingAfterACap() {
        Game game = Run.Start();
        Pike pike = game.pikeman.pike;
        pike.Attach(Enemy(game, "eye"));
        pike.Attach(Enemy(game, "mace"));
        Assert.Equal(1, pike.index);
        Assert.False(pike.GetChildByID("pike_head").gameObject.activeSelf);
        Assert.True(pike.GetChildByID("mace_head").gameObject.activeSelf);
        pike.Attach(Enemy(game, "boss"));
        Assert.Equal(1, pike.index);
        pike.Launch();
        Enemy(game, "boss").size = 6;
        pike.Attach(Enemy(game, "boss"));
        Assert.Null(pike.topper);
        Assert.True(pike.GetChildByID("pike_head").gameObject.activeSelf);
    }

    [Fact]
    public void ChargeIntoObstacleGibsItFromTheContact() {
        Game game = Run.Start();
        ObstacleEntity crate = (ObstacleEntity)game.obstacles.GetChildByID("crate");
        crate.transform.position = new Vector3(4, 0);
        crate.health = 20;
        Run.Do("hold mouse 0");
        Assert.True(Run.Until(() => crate.health < 20));
        Assert.True(crate.rb.rb.velocity.x > 0);
        Assert.False(crate.gameObject.activeSelf);
        Assert.True(crate.gibContainer.gameObject.activeSelf);
        foreach (Transform gib in crate.gibContainer.transform) {
            Assert.True(gib.GetComponent<Rigidbody2D>().velocity.x > 0);
        }
    }

    [Fact]
    public void MaceHeadHurtsByTurnAndChargeAndWearsTheCap() {
        Game game = Run.Start();
        MaceEnemy mace = (MaceEnemy)Enemy(game, "mace");
        PierceableEntity eye = Enemy(game, "eye");
        mace.health = 0;
        game.pikeman.pike.Attach(mace);
        eye.transform.position = new Vector3(4, 0);
        Run.Do("hold mouse 0");
        Assert.True(Run.Until(() => eye.health < 100));
        float damage = 100 - eye.health;
        Assert.Equal(mace.maxDurability - damage, mace.durability, 3);

        MaceHead head = (MaceHead)game.pikeman.pike.GetChildByID("mace_head");
        var c = new Collision2D { collider = eye.GetComponent<Collider2D>(), transform = eye.transform };
        float before = eye.health;
        head.HurtEnemy(eye, c, 1f);
        float full = before - eye.health;
        mace.durability = 0;
        head.HurtEnemy(eye, c, 1f);
        Assert.Equal(full * 0.01f, before - full - eye.health, 3);
    }

    [Fact]
    public void LaunchedMonsterHurtsAndEnragesTheMace() {
        Game game = Run.Start();
        MaceEnemy mace = (MaceEnemy)Enemy(game, "mace");
        PierceableEntity eye = Enemy(game, "eye");
        eye.health = 0;
        game.pikeman.pike.Attach(eye);
        mace.transform.position = new Vector3(5, 0);
        Run.Do("press mouse 1", "wait 1");
        Assert.True(eye.isLaunching);
        Assert.Equal(-1, game.pikeman.pike.index);
        Assert.True(Run.Until(() => mace.health < 100));
        Assert.InRange(100 - mace.health, 5f, 12f);
        Assert.False(eye.isLaunching);
        Assert.True(mace.isAttacking);
    }

    [Fact]
    public void MaceSpotsChasesLosesSightAttacksAndCalms() {
        Game game = Run.Start();
        MaceEnemy mace = (MaceEnemy)Enemy(game, "mace");
        Vector3 start = mace.transform.position;
        Run.Do("wait 20");
        Assert.True(mace.hasSpottedPlayer);
        Assert.True((mace.transform.position - game.pikeman.transform.position).magnitude < (start - game.pikeman.transform.position).magnitude);
        game.pikeman.transform.position = new Vector3(20, 0);
        Run.Do("wait 2");
        Assert.False(mace.hasSpottedPlayer);
        mace.Damage(10);
        Assert.True(mace.isAttacking);
        Assert.True(Run.Until(() => !mace.isAttacking, 400));
    }

    [Fact]
    public void CameraFollowsThePikemanAndZoomsWithinBounds() {
        Game game = Run.Start();
        game.pikeman.transform.position = new Vector3(3, 2);
        Run.Do("wait 100");
        Assert.Equal(3f, game.gameCam.transform.position.x, 1);
        Assert.Equal(2f, game.gameCam.transform.position.y, 1);
        Run.Do("scroll 5", "wait 60");
        Assert.Equal(game.gameCam.minZoom, game.gameCam.cam.orthographicSize, 2);
        Run.Do("scroll -1", "wait 60");
        Assert.Equal(game.gameCam.minZoom + 1, game.gameCam.cam.orthographicSize, 2);
        Run.Do("scroll -5", "wait 60");
        Assert.Equal(game.gameCam.maxZoom, game.gameCam.cam.orthographicSize, 2);
    }

    [Fact]
    public void ReticuleFollowsTheMouseAndThePikemanFacesIt() {
        Game game = Run.Start();
        Run.Do("move 10 0", "wait 1", "move 0 20", "wait 100");
        Assert.Equal(1f, game.reticule.transform.position.x, 3);
        Assert.Equal(2f, game.reticule.transform.position.y, 3);
        Assert.Equal(63.43f, game.pikeman.transform.eulerAngles.z, 0);
    }

    [Fact]
    public void GameUIShowsBossHealthDurabilityAndPikeNodes() {
        Game game = Run.Start();
        GameUI ui = (GameUI)game.canvas.gameUI;
        Assert.Equal(0f, ui.durability.transform.localScale.x);
        Enemy(game, "boss").Damage(150);
        PierceableEntity eye = Enemy(game, "eye");
        eye.durability = 25;
        game.pikeman.pike.Attach(eye);
        Run.Do("wait 40");
        Assert.Equal(0.5f, ui.bar.bar.transform.localScale.x, 3);
        Assert.Equal(1f, ui.durability.transform.localScale.x);
        Assert.Equal(0.25f, ui.durability.bar.transform.localScale.x, 3);
        Assert.True(ui.node00.image.color.r > 0.95f);
        Assert.True(ui.node01.image.color.r < 0.05f);
    }

    [Fact]
    public void MSwitchesBetweenPlayAndEditor() {
        Game game = Run.Start();
        Run.Do("press m", "wait 1");
        Assert.Equal(1, game.mode);
        Assert.False(game.pikeman.rb.rb.simulated);
        Assert.True(Cursor.visible);
        Assert.True(game.editor.gameObject.activeSelf && game.canvas.editorUI.gameObject.activeSelf);
        Assert.False(game.canvas.gameUI.gameObject.activeSelf || game.reticule.gameObject.activeSelf);
        Run.Do("press m", "wait 1");
        Assert.Equal(0, game.mode);
        Assert.True(game.pikeman.rb.rb.simulated);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(game.editor.gameObject.activeSelf);
        Assert.True(game.reticule.gameObject.activeSelf);
    }

    [Fact]
    public void RBuildsTheSceneAgain() {
        Game game = Run.Start();
        Enemy(game, "eye").transform.position = new Vector3(9, 9);
        Run.Do("press r", "wait 2");
        Game next = Object.FindObjectOfType<Game>();
        Assert.True(game == null);
        Assert.Equal(6f, Enemy(next, "eye").transform.position.x);
        Assert.Equal(3, next.editor.grid[0].Length);
    }
}
