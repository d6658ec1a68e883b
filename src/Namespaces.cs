/*
 * Namespaces that the shop screens and the level editor import but use no type of: they hold
 * parts of the game that this code does not include.
 */
namespace CYVATRA.Shop.Packages.Buffs { }
namespace CYVATRA.Shop.Packages.Unlockables.PowerPacks { }
namespace CYVATRA.Platform.iOS.Analytics { }
namespace CYVATRA.Legacy { }
namespace CYVATRA.Pooling { }
namespace CYVATRA.Events.UI { }
namespace elbeRo.UI.Utility { }
namespace elbeRo.UI.Menu { }
namespace elbeRo.Ads { }
namespace elbeRo.Legacy.NGUIExtensions.Base { }
namespace elbeRo.General.GlobalNotifications { }
namespace CYVATRA.Levelselect { }
