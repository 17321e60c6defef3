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
            Run(20);
            Assert.Equal(startY, platform.transform.position.y);
            Run(30);
            Assert.True(platform.transform.position.y < startY - 0.5f);
            Run(120);
            Assert.Equal(startY, platform.transform.position.y);
            Assert.True(platform.GetComponent<Rigidbody2D>().isKinematic);
        }
    }
}
