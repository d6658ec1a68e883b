/*
 * The menu where the player dresses the dolphin up.
 */
namespace CYVATRA.Game.DressUp.UI
{
    public class DressUpMenu : CYVATRA.UI.Menu.UIMDSMenu
    {
    }
}
