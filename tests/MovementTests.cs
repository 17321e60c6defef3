/*
 * Checks the dog's movement in GameplayScene: the opening fade and freeze, walking, sliding, the
 * speed cap, the camera that follows him, jumping and dropping through the one-way platform. Most
 * tests use LevelWithBalthazarAt, which runs 51 frames so the freeze has ended and then puts him
 * at a known spot. Keys are held for a given number of frames, and the velocity is read from b.r.
 * Several expected values are worked out from gravity 9.81 × 2 over one 0.02 frame.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class MovementTests
    {
        [Fact]
        public void LevelStartFadesInFreezesForASecondAndShowsTheIntroTextNearTheStart()
        {
            Load("GameplayScene");
            Run(1);
            // On the first frame the white cover, the music and the dog's alpha are all one step
            // into their fades. The dog is frozen and the cursor is hidden.
            Assert.Equal(0.99f, Get<SpriteRenderer>("WhiteBG").color.a, 3);
            Assert.Equal(0.01f, Get<AudioSource>("MusicManager").volume, 3);
            Assert.False(Cursor.visible);
            Assert.True(Balthazar.frozen);
            Assert.Equal(0.02f, Get<SpriteRenderer>("Balthazar").color.a, 3);
            Assert.True(Get<Text>("IntroText").enabled && Get<Outline>("IntroText").enabled);
            // After 51 frames the dog is unfrozen and fully visible. The game counts as started
            // only after about 100 frames.
            Run(50);
            Assert.False(Balthazar.frozen);
            Assert.Equal(1f, Get<SpriteRenderer>("Balthazar").color.a, 2);
            Assert.False(Get<GameLoop>("GameLoop").gameStarted);
            Run(50);
            Assert.True(Get<GameLoop>("GameLoop").gameStarted);
            // Moving him near the start point hides both the intro text and its outline.
            Find("Balthazar").transform.position = new Vector3(1.6f, 4.4f, 0);
            Run(1);
            Assert.False(Get<Text>("IntroText").enabled || Get<Outline>("IntroText").enabled);
        }

        [Fact]
        public void WalkingSetsSpeedFromInputStopsOnReleaseAndFacesTheWay()
        {
            BalthazarController b = LevelWithBalthazarAt(10, 4.4f);
            // Walking sets the speed to 5 at once instead of speeding up. Releasing the key stops
            // him on the next frame.
            Run(2, KeyCode.D);
            Assert.Equal(new Vector2(5, 0), b.r.velocity);
            Run(1);
            Assert.Equal(0, b.r.velocity.x);
            Run(1, KeyCode.LeftArrow);
            Assert.Equal(-5, b.r.velocity.x);
            Assert.True(Get<SpriteRenderer>("Balthazar").flipX);
            // Facing left flips the sprite and mirrors the child colliders and emitters through a
            // localScale.x of -1.
            Assert.Equal(-1, Find("PeeCollider").transform.localScale.x);
            Assert.Equal(-1, Find("ParticleEmitters").transform.localScale.x);
        }

        [Fact]
        public void OnSlipperyGroundSpeedGrowsByATenthAndKeepsWithoutInput()
        {
            BalthazarController b = LevelWithBalthazarAt(18, 4.4f);
            Run(2);
            // On slippery ground each held frame adds a tenth of the walk speed of 5, so 3 frames
            // give 1.5. With no input that speed is kept.
            Run(3, KeyCode.RightArrow);
            Assert.Equal(1.5f, b.r.velocity.x, 3);
            Assert.True(b.a.GetBool("IsSlipping"));
            Run(2);
            Assert.Equal(1.5f, b.r.velocity.x, 3);
        }

        [Fact]
        public void SpeedIsCappedOnEachAxis()
        {
            BalthazarController b = LevelWithBalthazarAt(10, 4.4f);
            // A force of (-30, 25) is capped to 10 on each axis. One frame of gravity then leaves
            // 10 - 9.81 × 2 × 0.02 ≈ 9.61 on y.
            b.applyExternalForce(new Vector2(-30, 25));
            Run(1);
            Assert.Equal(-10, b.r.velocity.x);
            Assert.Equal(10 - 9.81f * 2 * 0.02f, b.r.velocity.y, 3);
        }

        [Fact]
        public void CameraClosesATenthOfTheGapAndStaysInsideItsBounds()
        {
            LevelWithBalthazarAt(40, 4.4f);
            Transform cam = Find("MainCamera").transform;
            float before = cam.position.x;
            Run(1);
            // In one frame the camera covers a tenth of the gap to x 40, and it keeps y at 8.
            Assert.Equal(before + (40 - before) * 0.1f, cam.position.x, 3);
            Assert.Equal(8, cam.position.y);
            Find("Balthazar").transform.position = new Vector3(-5, 4.4f, 0);
            Run(100);
            // With the dog far to the left, the camera stops at its lower x bound of 3.171.
            Assert.Equal(3.171f, cam.position.x, 3);
        }

        [Fact]
        public void JumpNeedsGroundOrTheGraceAfterItAndTheDelayRunOut()
        {
            BalthazarController b = LevelWithBalthazarAt(13, 4.4f);
            // A grounded jump sets y to 10, less one frame of gravity. It also sets the Jumping
            // flag and plays the Jump clip.
            Run(1, KeyCode.Space);
            Assert.Equal(10 - 9.81f * 2 * 0.02f, b.r.velocity.y, 3);
            Assert.True(b.a.GetBool("Jumping"));
            Assert.Equal("Jump", Get<AudioSource>("BalthazarAudio").clip.name);
            RunUntil(() => b.grounded);
            // Landing starts the jump delay, shown after one fixed step as jumpDelay minus
            // fixedDeltaTime. Space during that delay gives no upward speed.
            Assert.Equal(b.jumpDelay - Time.fixedDeltaTime, b.delayCounter, 3);
            Assert.True(Get<ParticleSystem>("JumpParticles").isPlaying);
            Run(5, KeyCode.Space);
            Assert.Equal(0, b.r.velocity.y);

            Run(10);
            // Five frames after leaving the ground at y 6, a jump still works because of the grace
            // time. Twelve frames of falling from y 9 have used up that grace.
            Find("Balthazar").transform.position = new Vector3(13, 6, 0);
            Run(5);
            Run(1, KeyCode.Space);
            Assert.True(b.r.velocity.y > 5);

            Find("Balthazar").transform.position = new Vector3(13, 9, 0);
            b.r.velocity = Vector2.zero;
            Run(12);
            Run(1, KeyCode.Space);
            Assert.True(b.r.velocity.y < 0);
        }

        [Fact]
        public void WhileFrozenSpaceLeavesTheVelocityAlone()
        {
            Load("GameplayScene");
            Run(20, KeyCode.Space);
            Assert.True(Balthazar.frozen);
            Assert.Equal(Vector2.zero, Balthazar.r.velocity);
        }

        [Fact]
        public void DownAndSpaceDropThroughTheOneWayPlatformWhichTurnsSolidAfter()
        {
            BalthazarController b = LevelWithBalthazarAt(9.5f, 6.6f);
            Run(5);
            BoxCollider2D platform = Get<BoxCollider2D>("OneWayPlatform");
            // Down and Space together turn the platform into a trigger, so he falls through to the
            // floor at 4.4. The platform is solid again afterwards, and a jump lands him back on
            // it at 6.6.
            Run(2, KeyCode.DownArrow, KeyCode.Space);
            Assert.True(platform.isTrigger);
            Run(40);
            Assert.Equal(4.4f, b.transform.position.y, 2);
            Assert.False(platform.isTrigger);
            Run(1, KeyCode.Space);
            Run(40);
            Assert.Equal(6.6f, b.transform.position.y, 1);
        }
    }
}
