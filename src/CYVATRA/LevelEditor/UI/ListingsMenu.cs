/*
 * The menu that lists the levels built in the level editor.
 */
namespace CYVATRA.LevelEditor.UI
{
    public class ListingsMenu : CYVATRA.UI.Menu.UIMDSMenu
    {
    }
}
