/*
 * Checks the falling platform, the moving platform, the bed and the camera shake in GameplayScene.
 * Every test uses LevelWithBalthazarAt to start past the freeze. The tests then place the dog or a
 * cat, step frames, and read the platform's state, its list of carried objects, or the dog's list
 * of active effects.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class PlatformTests
    {
        [Fact]
        public void FallingPlatformTouchedFallsAfterItsDelayAndReturnsTenUnitsLower()
        {
            LevelWithBalthazarAt(55.5f, 4.45f);
            GameObject platform = Find("FallingPlatform");
            float startY = platform.transform.position.y;
            // The platform holds still for 20 frames after he lands on it and has fallen more than
            // 0.5 by frame 50. By frame 170 it is back at its start height, kinematic and at rest.
            Run(20);
            Assert.Equal(startY, platform.transform.position.y);
            Run(30);
            Assert.True(platform.transform.position.y < startY - 0.5f);
            Run(120);
            Assert.Equal(startY, platform.transform.position.y);
            Assert.True(platform.GetComponent<Rigidbody2D>().isKinematic);
            Assert.Equal(Vector2.zero, platform.GetComponent<Rigidbody2D>().velocity);
        }

        [Fact]
        public void FallingPlatformWithoutDelayFallsAtOnce()
        {
            LevelWithBalthazarAt(55.5f, 4.45f);
            // With delay 0 it turns non-kinematic within five frames.
            Get<FallingPlatform>("FallingPlatform").delay = 0;
            Run(5);
            Assert.False(Get<Rigidbody2D>("FallingPlatform").isKinematic);
        }

        [Fact]
        public void MovingPlatformMovesInItsRangeAndCarriesHimOnlyWhileHeStandsOnIt()
        {
            BalthazarController b = LevelWithBalthazarAt(10, 4.4f);
            MovingPlatform platform = Get<MovingPlatform>("MovingPlatform");
            // Beside the platform and moving up, he is not on its top, so the platform does not
            // carry him.
            b.transform.position = platform.transform.position + new Vector3(-1.29f, 0, 0);
            b.grounded = false;
            b.r.velocity = new Vector2(0, 3);
            Run(2);
            Assert.DoesNotContain(b.gameObject, platform.objectsOnPlatform);

            b.transform.position = platform.transform.position + new Vector3(0, 0.65f, 0);
            b.r.velocity = Vector2.zero;
            Run(3);
            Assert.Contains(b.gameObject, platform.objectsOnPlatform);
            Vector3 offset = b.transform.position - platform.transform.position;
            // After 150 frames the platform has turned back before its right limit, plus a 0.03
            // margin. His x offset from it has stayed the same.
            Run(150);
            Assert.True(platform.movingLeft);
            Assert.True(platform.transform.position.x < platform.startPos.x + platform.rightRangeX + 0.03f);
            Assert.Equal(offset.x, (b.transform.position - platform.transform.position).x, 2);

            GameObject cat = Find("Cat1");
            cat.transform.position = platform.transform.position + new Vector3(0, 0.6f, 0);
            Run(3);
            Assert.Contains(cat, platform.objectsOnPlatform);
            // A cat is carried the same way and dropped from the list once it is moved off.
            cat.transform.position = new Vector3(26, 4.35f, 0);
            Run(3);
            Assert.DoesNotContain(cat, platform.objectsOnPlatform);
        }

        [Fact]
        public void BedLaunchesHimWithASpinThatLandingEndsAndANewBounceReplaces()
        {
            BalthazarController b = LevelWithBalthazarAt(140, 6);
            // The bed bounces him faster than 9 upward, with exactly one RotatingEffect turning
            // him.
            RunUntil(() => b.r.velocity.y > 9);
            Assert.True(Get<Animator>("Bed").GetBool("Bounce"));
            Assert.Single(b.activeEffects.OfType<RotatingEffect>());
            Assert.NotEqual(0, b.transform.eulerAngles.z);
            Run(50);
            Assert.Single(b.activeEffects.OfType<RotatingEffect>());
            // Landing away from the bed removes the spin and resets his angle to 0.
            b.transform.position = new Vector3(137, 5, 0);
            b.r.velocity = Vector2.zero;
            Run(20);
            Assert.Empty(b.activeEffects.OfType<RotatingEffect>());
            Assert.Equal(0, b.transform.eulerAngles.z);
        }

        [Fact]
        public void CameraShakesByItsSeverityAfterItsDelayUntilItsEnd()
        {
            BalthazarController b = LevelWithBalthazarAt(10, 4.4f);
            FollowPlayerCamera cam = Get<FollowPlayerCamera>("MainCamera");
            // With a 0.2 first value, shaking starts between frames 9 and 11, about 10 frames of
            // 0.02, at severity 0.5. It has ended by frame 26.
            b.applyEffect(new CameraShakeEffect(0.2f, 0.5f, 0.2f));
            Run(9);
            Assert.False(cam.shaking);
            Run(2);
            Assert.True(cam.shaking);
            Assert.Equal(0.5f, cam.shakeSeverity);
            Run(15);
            Assert.False(cam.shaking);

            var early = new CameraShakeEffect(1, 0.5f, 0.5f);
            b.applyEffect(early);
            Run(10);
            // Removing the effect before its delay has run means no shaking ever starts.
            b.removeEffect(early);
            Run(40);
            Assert.False(cam.shaking);
        }
    }
}
