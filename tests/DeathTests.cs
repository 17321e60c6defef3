/*
 * Kills Balthazar in several ways on the gameplay level and checks what follows: the death state,
 * the retry sprite, the respawn at the start or the last checkpoint, and what a respawn resets or
 * lets go of (a reached ball, a begun boss fight, the rope, a carried ball). Tests step with Run
 * or RunUntil, the latter given a condition and a step limit, and the respawn tests start each
 * death with getHit(null, 0). Further tests check how the grape spawner aims and removes its
 * projectiles and how the hit knockback effect locks his controls; GrapeSearch finds a spawned
 * projectile among the spawner's children.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class DeathTests
    {
        [Fact]
        public void TouchingAHazardKillsHimAndASecondLaterHeRespawnsAtTheStart()
        {
            BalthazarController b = LevelWithBalthazarAt(154.5f, 4.4f);
            // Holding right walks him into the hazard, with 30 steps allowed for the death.
            RunUntil(() => b.dead, 30, KeyCode.RightArrow);
            Assert.Equal("BalthazarDead", b.a.CurrentState);
            Assert.False(b.GetComponent<BoxCollider2D>().enabled || Get<BoxCollider2D>("PeeCollider").enabled);
            Assert.False(Get<Text>("HelpText").enabled);
            Assert.Equal("Death", b.audioSource.clip.name);
            // Two steps after dying the retry sprite shows and is fading in, and his horizontal
            // velocity is negative: he is thrown back left, against the way he walked.
            Run(2);
            Assert.True(Get<SpriteRenderer>("RetrySprite").enabled);
            Assert.True(Get<SpriteRenderer>("RetrySprite").color.a > 0);
            Assert.True(b.r.velocity.x < 0);
            // Respawn comes within 50 steps; with no checkpoint he is back at (0, 4.4) with 10
            // smarts, the camera 10 units behind him on z and following again.
            RunUntil(() => !b.dead, 50);
            Assert.Equal(Vector3.zero, b.transform.position - new Vector3(0, 4.4f, 0));
            Assert.Equal(10, b.smarts);
            Assert.Equal(b.transform.position + new Vector3(0, 0, -10), Find("MainCamera").transform.position);
            Assert.True(Get<FollowPlayerCamera>("MainCamera").enabled);
            Assert.True(b.GetComponent<BoxCollider2D>().enabled && Get<BoxCollider2D>("PeeCollider").enabled);
            Assert.Equal("Idle", b.a.CurrentState);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HotBathGrapesTheirProjectilesAnEnemyAttackAndFallingKillHimToo()
        {
            // Each entry builds a fresh level with him placed by one killer; its name goes into
            // the failure message.
            var killers = new (string name, Func<BalthazarController> setup)[]
            {
                ("hot bath", () => LevelWithBalthazarAt(126.5f, 4.4f)),
                ("grapes", () => { var b = LevelWithBalthazarAt(162, 8.2f); b.r.velocity = new Vector2(0, 3); return b; }),
                ("grape projectile", () =>
                {
                    // A projectile is made from its prefab one unit ahead of him and just below
                    // his height, on his path.
                    var b = LevelWithBalthazarAt(170, 4.4f);
                    var grape = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Hazards/GrapeProjectile"));
                    grape.transform.position = new Vector3(171, 4.3f, 0);
                    return b;
                }),
                ("cat attack", () =>
                {
                    // The cat is moved half a unit ahead of him, given three steps, then forced
                    // into its Attack state by the host.
                    var b = LevelWithBalthazarAt(180, 4.4f);
                    Find("Cat1").transform.position = new Vector3(180.5f, 4.3f, 0);
                    Run(3);
                    Host.SetAnimatorState(Find("Cat1"), "Attack");
                    return b;
                }),
                ("falling", () => LevelWithBalthazarAt(34, 2)),
            };
            foreach (var (name, setup) in killers)
            {
                BalthazarController b = setup();
                // Up to 60 steps holding right, stopping early once he is dead.
                for (int i = 0; i < 60 && !b.dead; i++) Run(1, KeyCode.RightArrow);
                Assert.True(b.dead, name + " did not kill him");
            }
        }

        [Fact]
        public void RespawnAtTheLastCheckpointRemovesAReachedBallAndResetsABegunBossFight()
        {
            BalthazarController b = LevelWithBalthazarAt(13, 4.4f);
            // Setting lastCheckPoint directly makes Hydrant2 the respawn point without peeing
            // there.
            Get<GameLoop>("GameLoop").lastCheckPoint = Get<Hydrant>("Hydrant2");
            b.getHit(null, 0);
            RunUntil(() => !b.dead, 55);
            Assert.Equal(Find("Hydrant2").transform.position, b.transform.position);
            Assert.NotNull(Find("ToyBall"));

            // A reached ball is removed by the next respawn; an unreached one stays.
            Get<ToyBall>("ToyBall").ballReached = true;
            b.getHit(null, 0);
            Run(55);
            Assert.Null(Find("ToyBall"));

            // Each part of a begun fight is disturbed here (health 1, boss 5 units left, second
            // heart empty, a projectile under BossCats), and one respawn must restore health 3,
            // the start position, the full heart and an empty BossCats.
            CatBoss boss = Get<CatBoss>("LinuxTheFatCat");
            Vector3 start = boss.transform.position;
            boss.fightInitialized = true;
            boss.health = 1;
            boss.transform.position = start + new Vector3(-5, 0, 0);
            Get<SpriteRenderer>("LifeHeart2").sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_nolife");
            ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Enemies/CatProjectile"))).transform.SetParent(Find("BossCats").transform);
            b.getHit(null, 0);
            Run(55);
            Assert.Equal(3, boss.health);
            Assert.Equal(start, boss.transform.position);
            Assert.Equal("catboss_life", Get<SpriteRenderer>("LifeHeart2").sprite.name);
            Assert.Equal(0, Find("BossCats").transform.childCount);
        }

        [Fact]
        public void AfterContinuingAGameWithTheBossBeatenADeathStillRespawns()
        {
            Load("MainMenu");
            // The save puts him at x 150 in scene 8 with the boss beaten; only a clean respawn is
            // checked: no BalthazarDiedEffect left and no exceptions.
            System.IO.File.WriteAllText("balthazar.s", "{\"difficulty\":1,\"bposx\":150,\"bposy\":4.5,\"dx\":150,\"dy\":5.5,\"sceneNum\":8,\"bossDefeated\":true}");
            Host.Click(Find("MainMenu"), "ContinueGame");
            Run(60);
            BalthazarController b = Balthazar;
            b.getHit(null, 0);
            RunUntil(() => !b.dead, 55);
            Run(5);
            Assert.Empty(b.activeEffects.OfType<BalthazarDiedEffect>());
            Assert.Empty(Host.Exceptions);
            System.IO.File.Delete("balthazar.s");
        }

        [Fact]
        public void DyingLetsGoOfTheRopeAndDropsTheBall()
        {
            BalthazarController b = LevelWithBalthazarAt(75, 7);
            // The rope is straightened and he is put at (75, 7.2) to catch it within 20 steps.
            Find("PendulumRope").transform.rotation = Quaternion.identity;
            b.transform.position = new Vector3(75, 7.2f, 0);
            RunUntil(() => b.hanging, 20);
            b.getHit(null, 0);
            Run(1);
            Assert.False(b.hanging);
            // Letting go puts him back under Characters; a dropped ball goes back there too.
            Assert.Equal("Characters", b.transform.parent.name);

            b = LevelWithBalthazarAt(205.5f, 4.4f);
            RunUntil(() => b.holdingBall, 20, KeyCode.DownArrow);
            b.getHit(null, 0);
            Run(1);
            Assert.False(b.holdingBall);
            Assert.Equal("Characters", Find("ToyBall").transform.parent.name);
        }

        [Fact]
        public void GrapesSpawnEveryIntervalAlongTheirDownAxisAndProjectilesEndOnGroundOrFarAway()
        {
            Load("GameplayScene");
            Grapes grapes = Get<Grapes>("Grapes");
            // Turned 90 degrees, the grapes' down axis (0, -1) becomes (1, 0), so with gravity off
            // the first projectile moves at (6, 0): speed 6 along that axis.
            grapes.transform.rotation = Quaternion.Euler(0, 0, 90);
            grapes.affectedByGravity = false;
            RunUntil(() => grapes.transform.childCount > 0, 120);
            // The counter reads 0 right after a spawn when spawning is not random.
            Assert.Equal(0, grapes.grapeSpawnCounter);
            Run(1);
            GrapeProjectile first = grapes.GetComponentInChildrenOfType();
            Assert.True(first.r.velocity == new Vector2(6, 0));
            Assert.Equal(0, first.r.gravityScale);
            Run(130);
            // A destroyed object compares equal to null through ==; Assert.Null would check the
            // raw reference, which destruction does not clear.
            Assert.True(first == null);

            grapes.transform.rotation = Quaternion.identity;
            grapes.transform.position = new Vector3(170, 9, 0);
            grapes.affectedByGravity = true;
            grapes.randomSpawn = true;
            RunUntil(() => grapes.transform.childCount > 0, 120);
            // With randomSpawn on, the counter is not 0 right after a spawn.
            Assert.NotEqual(0, grapes.grapeSpawnCounter);
            GrapeProjectile grape = grapes.GetComponentInChildrenOfType();
            // A grape that hits sets its animator's Hit flag; forced into Done, it is gone within
            // two steps.
            RunUntil(() => grape.GetComponent<Animator>().GetBool("Hit"), 60);
            Host.SetAnimatorState(grape.gameObject, "Done");
            Run(2);
            Assert.True(grape == null);
        }

        [Fact]
        public void HitKnockbackLocksHisControlsForHalfASecondAndPushesHimEachFrame()
        {
            BalthazarController b = LevelWithBalthazarAt(13, 4.4f);
            // The push holds him right against held left and his controls stay locked at step 4
            // but free by step 28; at step 29 left gives his walking velocity of -5.
            b.applyEffect(new HitKnockbackEffect(b, 1));
            Run(1);
            Run(3, KeyCode.LeftArrow);
            Assert.True(b.frozenControls);
            Assert.True(b.r.velocity.x > 0);
            Run(24, KeyCode.LeftArrow);
            Assert.False(b.frozenControls);
            Run(1, KeyCode.LeftArrow);
            Assert.Equal(-5, b.r.velocity.x);

            // With FOREVER the lock never ends: after 30 steps of left his controls are still
            // frozen and his x velocity stays above -2.5, short of the free -5.
            var forever = new HitKnockbackEffect(b, 1);
            forever.setDuration(Effect.FOREVER);
            b.applyEffect(forever);
            Run(30, KeyCode.LeftArrow);
            Assert.True(b.frozenControls);
            Assert.True(b.r.velocity.x > -2.5f);
        }
    }

    static class GrapeSearch
    {
        /// <summary>
        /// Looks only at direct children and returns the first with a GrapeProjectile; First throws
        /// when none has one, so callers wait for a child before calling.
        /// </summary>
        public static GrapeProjectile GetComponentInChildrenOfType(this Grapes g) => g.transform.Cast<Transform>().Select(t => t.GetComponent<GrapeProjectile>()).First(p => p != null);
    }
}
