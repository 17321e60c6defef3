// Stand-in for the XInputDotNetPure gamepad library (GamePad.SetVibration, PlayerIndex). Plain: no device;
// the last motor values set for each pad are kept.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class GamePad
    {
        static readonly Dictionary<PlayerIndex, (float left, float right)> motors = new Dictionary<PlayerIndex, (float, float)>();

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => motors[playerIndex] = (leftMotor, rightMotor);

        /// <summary>The host's reading of the last values set, (0, 0) for a pad never set.</summary>
        public static (float left, float right) LastVibration(PlayerIndex playerIndex) => motors.TryGetValue(playerIndex, out var m) ? m : (0f, 0f);
    }
}
