/*
 * Lists the power-up ids, whose names also form the power-ups' saved preference keys.
 */
namespace CYVATRA.PowerUp
{
    /// <summary>
    /// Renaming a member changes keys such as "PowerUp.DoubleJump.Owned", so values saved under the
    /// old name stop being read.
    /// </summary>
    public enum PowerUpType
    {
        DoubleJump,
        Parachute
    }
}
