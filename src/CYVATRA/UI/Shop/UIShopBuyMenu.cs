/*
 * The menu that shows the current shop item for buying.
 */
using elbeRo.UI.Window;

namespace CYVATRA.UI.Shop
{
    public class UIShopBuyMenu : elbeRo.UI.Window.Menu
    {
    }

    /// <summary>An item the shop can show in a preview.</summary>
    public interface IPreviewItem
    {
    }
}
