/*
 * Checks Balthazar's smarts meter and the level's toys and hazards. Each test places him with
 * LevelWithBalthazarAt at the x where a toy stands, sets smarts or positions directly, advances
 * frames and compares the result with per-frame rates. The rates are net of regeneration: idle
 * +0.001, scare −0.049, ball excitement −0.019. For example, 5 smarts beside a scare for 10 frames
 * become 4.51. Scares, the hot bath, the ropes, the hiding place, the ball and the cats are each
 * driven to their edge cases: zero smarts, frozen, blocked by walls and leaving the area.
 */
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>Smarts, scares, attractions, the toy rope, the toy ball and the cat enemies.</summary>
    public class ToyTests
    {
        /// <summary>
        /// The velocity change from one step of gravity at gravity scale 1. Balthazar uses scale 2,
        /// so his checks subtract 2 * Gravity.
        /// </summary>
        const float Gravity = 9.81f * 0.02f;

        /// <summary>
        /// Reports whether the named ParticleSystem is playing, so tests can check that particles
        /// stop when he leaves.
        /// </summary>
        static bool Playing(string name) => Get<ParticleSystem>(name).isPlaying;

        [Fact]
        public void ScareDrainsSmartsUntilHeIsScaredBarksOnceAndTheBarEmpties()
        {
            // At 105.4 he is inside a scare. Draining 0.049 a frame, 0.5 smarts is gone in about
            // 11 frames and held at 0, never below.
            BalthazarController b = LevelWithBalthazarAt(105.4f, 4.4f);
            b.smarts = 0.5f;
            Run(12);
            Assert.Equal(0, b.smarts);
            Assert.True(b.a.GetBool("Scared"));
            AudioSource audio = Get<AudioSource>("BalthazarAudio");
            Assert.Equal("Bark", audio.clip.name);
            Assert.True(audio.isPlaying);
            audio.Stop();
            Run(5);
            // The bark plays once on reaching zero. After it is stopped, staying at zero does not
            // replay it.
            Assert.False(audio.isPlaying);
            Texture2D t = Get<SpriteRenderer>("Filler").sprite.texture;
            // Column 1 of the bar texture is clear, so the bar shows empty.
            Assert.Equal(0, t.GetPixel(1, 0).a);
        }

        [Fact]
        public void SmartsRegrowToTheirMaxTheBarkRearmsAboveATenthAndTheBarFollowsBothWays()
        {
            BalthazarController b = LevelWithBalthazarAt(48, 4.4f);
            b.smarts = 5;
            Run(10);
            // Idle regeneration is 0.001 a frame: 10 frames take 5 to 5.01.
            Assert.Equal(5.01f, b.smarts, 4);
            b.smarts = b.maxSmarts - 0.0005f;
            Run(2);
            // Regeneration is clamped, so starting 0.0005 below the maximum ends exactly at
            // maxSmarts.
            Assert.Equal(b.maxSmarts, b.smarts);
            AudioSource audio = Get<AudioSource>("BalthazarAudio");
            b.smarts = 0.05f;
            Run(1);
            Assert.True(audio.isPlaying);
            audio.Stop();
            // Raising smarts to 0.5, above a tenth, clears Scared and rearms the bark, so dropping
            // to 0.05 barks again.
            b.smarts = 0.5f;
            Run(1);
            Assert.False(b.a.GetBool("Scared"));
            b.smarts = 0.05f;
            Run(1);
            Assert.True(audio.isPlaying);
            Texture2D t = Get<SpriteRenderer>("Filler").sprite.texture;
            b.smarts = 2.5f;
            Run(1);
            // At 2.5 smarts the fill ends between columns 50 and 51. At 10 it reaches the last
            // column.
            Assert.Equal(1, t.GetPixel(50, 0).a);
            Assert.Equal(0, t.GetPixel(51, 0).a);
            b.smarts = 10;
            Run(1);
            Assert.Equal(1, t.GetPixel(t.width - 1, 0).a);
        }

        [Fact]
        public void ScareCyclesAndDrainsHimInItsBoxNeverBelowZeroWithParticlesThatStopWhenHeLeaves()
        {
            BalthazarController b = LevelWithBalthazarAt(105.4f, 4.4f);
            b.smarts = 5;
            Run(10);
            // A net drain of 0.049 a frame: 5 − 0.49 = 4.51.
            Assert.Equal(5 - 10 * 0.049f, b.smarts, 3);
            Assert.True(Playing("ScareParticles"));
            Assert.Equal(2.5f, Get<ParticleSystem>("ScareParticles").emission.rate.constant);
            b.smarts = 0.02f;
            Run(1);
            // 0.02 drains to exactly 0, not below.
            Assert.Equal(0, b.smarts);
            Scare s = Get<Scare>("Scare");
            RunUntil(() => s.emission, 400);
            // RunUntil returns the number of frames it waited. The scare switches on and off in
            // phases of 150 to 153 frames each.
            Assert.InRange(RunUntil(() => !s.emission, 400), 150, 153);
            Assert.InRange(RunUntil(() => s.emission, 400), 150, 153);
            Run(30, KeyCode.LeftArrow);
            // Walking out of the scare's box stops its particles.
            Assert.False(Playing("ScareParticles"));
        }

        [Fact]
        public void ScaresSkipAFrozenDogAndGroundBetweenUnlessItIsTransparentToScares()
        {
            BalthazarController b = LevelWithBalthazarAt(106, 4.4f);
            b.smarts = 5;
            b.frozen = true;
            Run(5);
            // While he is frozen, scares take nothing and only regeneration applies: +0.001 × 5.
            Assert.Equal(5.005f, b.smarts, 4);
            b.frozen = false;
            b.transform.position = new Vector3(109.4f, 4.4f, 0);
            GameObject vacuum = Find("VacuumCleaner");
            vacuum.GetComponent<MovableScare>().fixedMovement = true;
            vacuum.transform.position = new Vector3(111, 4.5f, 0);
            Run(5);
            // The low wall at 110 stands between him and the vacuum, so the vacuum does not drain
            // him.
            Assert.Equal(5.01f, b.smarts, 4);
            foreach (Transform wall in Find("Level").transform)
                if (wall.name == "LowWall" && wall.position.x == 110) wall.gameObject.tag = "TransparentToScares";
            Run(5);
            // Tagging that wall TransparentToScares lets the drain through: 5.01 − 5 × 0.049.
            Assert.Equal(5.01f - 5 * 0.049f, b.smarts, 3);
            // A solid wall behind the transparent one still blocks.
            foreach (Transform wall in Find("Level").transform)
                if (wall.name == "LowWall" && wall.position.x == 118) wall.position = new Vector3(109.5f, 4.5f, 0);
            vacuum.transform.position = new Vector3(110.9f, 4.5f, 0);
            b.transform.position = new Vector3(108.95f, 4.4f, 0);
            b.smarts = 5;
            Run(5);
            Assert.Equal(5.005f, b.smarts, 4);
        }

        [Fact]
        public void VacuumWalksAtItsSpeedAndTurnsAtWallsHazardsAndDrops()
        {
            LevelWithBalthazarAt(48, 4.4f);
            GameObject vacuum = Find("VacuumCleaner");
            MovableScare s = vacuum.GetComponent<MovableScare>();
            // The three spots are each expected to turn the vacuum back within 60 frames.
            foreach ((float x, float dir) in new[] { (117f, 1f), (158.5f, 1f), (158f, -1f) })
            {
                vacuum.transform.position = new Vector3(x, 4.5f, 0);
                s.direction = dir;
                Run(2);
                // Two frames after being placed, it moves at exactly speed in its facing
                // direction.
                Assert.Equal(dir * s.speed, vacuum.GetComponent<Rigidbody2D>().velocity.x);
                Run(60);
                Assert.Equal(-dir, s.direction);
            }
        }

        [Fact]
        public void HotBathGrowsItsWavesWhileEmittingHidesThemAfterAndPushesAScaredDogAway()
        {
            BalthazarController b = LevelWithBalthazarAt(126, 4.4f);
            HotBath bath = Get<HotBath>("HotBath");
            SpriteRenderer wave = Get<SpriteRenderer>("WaveEffect");
            RunUntil(() => bath.emission, 400);
            Assert.True(wave.enabled);
            Run(50);
            // The wave's x scale is 3 × (1 − emitCounter/2). For example, emitCounter 1 gives 1.5.
            Assert.Equal(3 * (1 - bath.emitCounter / 2), wave.transform.localScale.x, 3);
            RunUntil(() => !bath.emission, 400);
            Assert.False(wave.enabled);
            b.smarts = 0;
            Run(2);
            // With no smarts left he is pushed left at exactly (−1, 0).
            Assert.True(b.r.velocity == new Vector2(-1, 0));
            Run(1, KeyCode.Space);
            Run(1);
            float rising = b.r.velocity.y;
            Run(1);
            // While he rises, a step loses 2 × Gravity but gains 0.2. Once he falls, the step is
            // gravity alone.
            Assert.Equal(rising - 2 * Gravity + 0.2f, b.r.velocity.y, 3);
            Run(30);
            float falling = b.r.velocity.y;
            Run(1);
            Assert.Equal(falling - 2 * Gravity, b.r.velocity.y, 3);
        }

        [Fact]
        public void BallDrainsHimWithExcitementPullsHimOnceLowAndStopsTheParticlesWhenHeLeaves()
        {
            BalthazarController b = LevelWithBalthazarAt(204, 4.4f);
            b.smarts = 1;
            Run(5);
            // The ball drains 0.019 a frame net: 1 − 0.095.
            Assert.Equal(1 - 5 * 0.019f, b.smarts, 3);
            Assert.True(Playing("ExcitementParticles"));
            b.smarts = 0;
            Run(11);
            // At zero smarts the ball pulls him; 11 frames end between 204.18 and 204.2.
            Assert.InRange(b.transform.position.x, 204.18f, 204.2f);
            Run(40, KeyCode.LeftArrow);
            Assert.False(Playing("ExcitementParticles"));
        }

        [Fact]
        public void DogGrabsTheRopesEndTurnsWithItClimbsAndJumpsOffAndTheRopeIgnoresHimHalfASecond()
        {
            // His start point is the pendulum rope's end with the rope reset to upright, so he
            // grabs it on the first frame.
            BalthazarController b = LevelWithBalthazarAt(75.3f, 6.75f);
            Transform rope = Find("PendulumRope").transform;
            rope.rotation = Quaternion.identity;
            Run(1);
            Assert.True(b.hanging);
            Assert.Same(rope, b.transform.parent);
            // Hanging parents him to the rope and turns off his gravity and velocity, so he moves
            // only with the rope.
            Assert.Equal(0, b.r.gravityScale);
            Assert.Equal(Vector2.zero, b.r.velocity);
            Assert.True(b.a.GetBool("Hanging"));
            Assert.True(b.GetComponent<SpriteRenderer>().flipX);
            Run(20);
            Assert.Equal(10.5f, rope.eulerAngles.z, 3);
            // After 20 frames the rope has swung to 10.5 degrees and he turns with it.
            Assert.Equal(10.5f, b.transform.eulerAngles.z, 3);
            float y = b.transform.localPosition.y;
            Run(4, KeyCode.UpArrow);
            // Climbing moves him 0.05 a frame along the rope: 4 frames add 0.2, and climbing down
            // takes the same away.
            Assert.Equal(y + 0.2f, b.transform.localPosition.y, 3);
            Run(4, KeyCode.DownArrow);
            Assert.Equal(y, b.transform.localPosition.y, 3);
            Run(1, KeyCode.Space);
            Assert.False(b.hanging);
            Assert.Equal("Characters", b.transform.parent.name);
            Assert.Equal(2, b.r.gravityScale);
            // Jumping off returns him to Characters, restores gravity scale 2 and launches him
            // upward faster than 9.
            Assert.True(b.r.velocity.y > 9);
            BoxCollider2D box = rope.GetComponent<BoxCollider2D>();
            Assert.False(box.enabled);
            Run(23);
            Assert.False(box.enabled);
            Run(3);
            // The rope collider stays off for more than 23 frames and is back by 26, so he is not
            // caught again at once.
            Assert.True(box.enabled);
        }

        [Fact]
        public void RopeNeedsSmartsToGrabAndClimbKeepsHimBetweenPivotAndTipWaitsOutTheGrabDelayAndDropsHimAtZero()
        {
            BalthazarController b = LevelWithBalthazarAt(96.3f, 6.2f);
            ToyLine line = Get<ToyLine>("SpinningRope");
            line.transform.rotation = Quaternion.identity;
            // 0.05 smarts is too little to grab.
            b.smarts = 0.05f;
            Run(1);
            Assert.False(b.hanging);
            // One frame away from the rope before he returns with enough smarts to grab it.
            b.transform.position = new Vector3(93, 4.4f, 0);
            Run(1);
            b.smarts = 5;
            b.transform.position = new Vector3(96.3f, 6.2f, 0);
            line.transform.rotation = Quaternion.identity;
            Run(1);
            Assert.True(b.hanging);
            Run(1, KeyCode.Space);
            // Space right after grabbing does not release him; the grab delay has not passed.
            Assert.True(b.hanging);
            // Each case starts him where the given key must leave him unmoved: just outside the
            // pivot end, just past the tip, and with smarts at 0.1.
            foreach ((float start, KeyCode key) in new[] { (-0.03f, KeyCode.UpArrow), (line.getTipLocal().y + 0.03f, KeyCode.DownArrow), (-1f, KeyCode.UpArrow) })
            {
                if (start == -1) b.smarts = 0.1f;
                b.transform.localPosition = new Vector3(0.3f, start, 0);
                Run(1, key);
                Assert.Equal(start, b.transform.localPosition.y, 4);
            }
            b.smarts = 0.05f;
            Run(10);
            // At 0.05 smarts he lets go within 10 frames and gets gravity scale 2 back.
            Assert.False(b.hanging);
            Assert.Equal("Characters", b.transform.parent.name);
            Assert.Equal(2, b.r.gravityScale);
        }

        [Fact]
        public void SpinningRopeTurnsItsSpeedAFrameAndThePendulumSwingsBetweenPlusAndMinusItsMaxAngle()
        {
            LevelWithBalthazarAt(48, 4.4f);
            Transform spinning = Find("SpinningRope").transform;
            float start = spinning.eulerAngles.z;
            Run(10);
            // The spinning rope turns one degree a frame.
            Assert.Equal(start + 10, spinning.eulerAngles.z, 3);
            Transform rope = Find("PendulumRope").transform;
            float low = 0, high = 0;
            for (int i = 0; i < 300; i++)
            {
                Run(1);
                // Angles above 180 are mapped to negative values so the pendulum's swing to either
                // side can be compared.
                float angle = rope.eulerAngles.z > 180 ? rope.eulerAngles.z - 360 : rope.eulerAngles.z;
                low = Mathf.Min(low, angle);
                high = Mathf.Max(high, angle);
            }
            Assert.InRange(high, 29.9f, 30.6f);
            Assert.InRange(low, -30.6f, -29.9f);
        }

        [Fact]
        public void UpAtTheHidingPlaceSpawnsABallDownGrabsItAndDownAgainThrowsItIntoTheGutter()
        {
            BalthazarController b = LevelWithBalthazarAt(202, 4.4f);
            Run(2);
            // The level already holds one ball, and each check below requires the count to stay at
            // one.
            GameObject level = Assert.Single(GameObject.FindGameObjectsWithTag("Ball"));
            Time.timeScale = 0; // the quit menu stops time
            Run(1, KeyCode.UpArrow);
            Run(1);
            Assert.Same(level, Assert.Single(GameObject.FindGameObjectsWithTag("Ball")));
            Time.timeScale = 0.5f; // the frame of the press has no physics step
            Run(1, KeyCode.UpArrow);
            Time.timeScale = 1;
            Run(1);
            GameObject ball = Assert.Single(GameObject.FindGameObjectsWithTag("Ball"));
            // Up spawns the ball at the hiding place, x 202.
            Assert.Equal(202, ball.transform.position.x);
            Run(1, KeyCode.DownArrow);
            Assert.Same(b.transform, ball.transform.parent);
            // A held ball sits 0.453 ahead of him and switches sides when he turns.
            Assert.Equal(0.453f, ball.transform.localPosition.x);
            Run(1, KeyCode.LeftArrow);
            Assert.Equal(-0.453f, ball.transform.localPosition.x);
            Run(1, KeyCode.UpArrow);
            Run(1, KeyCode.RightArrow);
            ball = Assert.Single(GameObject.FindGameObjectsWithTag("Ball"));
            // Up with a ball in hand puts it back at the hiding place rather than adding a second
            // one.
            Assert.Equal(202, ball.transform.position.x);
            Run(1, KeyCode.DownArrow);
            Assert.Same(b.transform, ball.transform.parent);
            Run(30, KeyCode.RightArrow);
            Run(1, KeyCode.RightArrow, KeyCode.DownArrow);
            Assert.Equal("Characters", ball.transform.parent.name);
            Rigidbody2D r = ball.GetComponent<Rigidbody2D>();
            // Down while walking throws the ball: it leaves his transform at (6, 1) and comes to
            // rest in the gutter between 211 and 214.
            Assert.True(r.velocity == new Vector2(6, 1));
            Run(100);
            Assert.Equal(0, r.velocity.x);
            Assert.InRange(ball.transform.position.x, 211, 214);
        }

        [Fact]
        public void FreeBallSlowsOnePercentAStepCapsItsSpeedEachWayAndAHeldBallDoesNotPull()
        {
            BalthazarController b = LevelWithBalthazarAt(48, 4.4f);
            Rigidbody2D r = Get<Rigidbody2D>("ToyBall");
            r.transform.position = new Vector3(206, 8, 0);
            r.velocity = new Vector2(20, 20);
            Run(1);
            // Speed is capped at 10 on each axis and then loses 1% a step: 10 × 0.99 = 9.9, and
            // the y value also loses one step of gravity.
            Assert.Equal(9.9f, r.velocity.x, 4);
            Assert.Equal(9.9f - Gravity, r.velocity.y, 4);
            r.velocity = new Vector2(-20, -20);
            Run(1);
            Assert.Equal(-9.9f, r.velocity.x, 4);
            Assert.Equal(-9.9f - Gravity, r.velocity.y, 4);
            r.transform.position = new Vector3(206, 4.25f, 0);
            r.velocity = Vector2.zero;
            b.transform.position = new Vector3(205.6f, 4.4f, 0);
            Run(1);
            Run(1, KeyCode.DownArrow);
            Assert.Same(b.transform, r.transform.parent);
            b.smarts = 0;
            Run(5);
            // A held ball does not pull him at zero smarts, and it shows no excitement particles.
            Assert.Equal(205.6f, b.transform.position.x, 4);
            Assert.False(Playing("ExcitementParticles"));
        }

        [Fact]
        public void CatWalksTurnsAtWallsAttacksHimThroughItsAttackColliderAndDiesToTheBall()
        {
            BalthazarController b = LevelWithBalthazarAt(170, 4.4f);
            GameObject cat = Find("Cat1");
            CatScript c = cat.GetComponent<CatScript>();
            Assert.Equal(1, c.direction);
            cat.transform.position = new Vector3(178, 4.35f, 0);
            c.direction = -1;
            // Flip is private on Enemy, so it is called by reflection to make the cat's facing
            // match its new direction.
            typeof(Enemy).GetMethod("Flip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, null);
            Run(10);
            // The cat walks 0.02 a frame: 10 frames move it from 178 to 177.8.
            Assert.Equal(177.8f, cat.transform.position.x, 3);
            Run(50);
            Assert.Equal(1, c.direction);
            b.transform.position = cat.transform.position - new Vector3(0.5f, 0, 0);
            Run(1);
            // With him 0.5 to its left, the cat attacks and turns to face him.
            Assert.True(c.attacking);
            Assert.Equal(-1, c.direction);
            Assert.True(c.a.GetBool("Attacking"));
            BoxCollider2D attack = null;
            // The loop keeps the last child's BoxCollider2D as the attack collider.
            foreach (Transform child in cat.transform) attack = child.GetComponent<BoxCollider2D>();
            StandIn.Host.SetAnimatorState(cat, "Attack");
            Run(2);
            // The Attack state turns on the attack collider, which kills him; Idle turns it off
            // and ends the attack.
            Assert.True(attack.enabled);
            Assert.True(b.dead);
            StandIn.Host.SetAnimatorState(cat, "Idle");
            Run(1);
            Assert.False(attack.enabled);
            Assert.False(c.attacking);
            Rigidbody2D ball = Get<Rigidbody2D>("ToyBall");
            ball.transform.position = cat.transform.position - new Vector3(0.7f, 0.1f, 0);
            ball.velocity = new Vector2(5, 0);
            Run(2);
            // A ball at 5 kills the cat: it plays Dead, turns off its collider and is knocked
            // right faster than 4.
            Assert.True(c.dead);
            Assert.True(c.a.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
            Assert.False(cat.GetComponent<BoxCollider2D>().enabled);
            Assert.True(c.r.velocity.x > 4);
            Run(48);
            Assert.False(cat == null);
            Run(4);
            // The dead cat is destroyed between 48 and 52 frames after the hit.
            Assert.True(cat == null);
        }

        [Fact]
        public void CatTurnsAtLedgesAndIgnoresHimAboveItOrWhileItIsInTheAir()
        {
            BalthazarController b = LevelWithBalthazarAt(170, 4.4f);
            GameObject cat = Find("Cat1");
            CatScript c = cat.GetComponent<CatScript>();
            cat.transform.position = new Vector3(159, 4.35f, 0);
            c.direction = 1;
            Run(60);
            Assert.Equal(-1, c.direction);
            // At the ledge near 159 the cat turns back rather than walking off.
            Assert.InRange(cat.transform.position.x, 159, 160);
            b.r.gravityScale = 0;
            // With his gravity off he stays above the cat, and the cat does not attack.
            b.transform.position = cat.transform.position + new Vector3(0.3f, 0.5f, 0);
            Run(1);
            Assert.False(c.attacking);
            b.transform.position = new Vector3(170, 4.4f, 0);
            // With the cat lifted one unit into the air and him level with it, it still does not
            // attack.
            cat.transform.position += new Vector3(0, 1, 0);
            Run(1);
            b.transform.position = cat.transform.position + new Vector3(0.3f, 0, 0);
            Run(1);
            Assert.False(c.attacking);
        }
    }
}
