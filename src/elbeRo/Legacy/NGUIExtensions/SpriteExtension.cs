/*
 * Puts a serialized sprite on an NGUI sprite widget: its sprite name, and, when asked, the size of
 * the sprite as the widget's size.
 */
using CYVATRA.Show;

namespace elbeRo.Legacy.NGUIExtensions.Extension
{
    public static class SpriteExtension
    {
        public static void ApplySerializedSprite(this UISprite sprite, SerializedSprite serializedSprite, bool tryLoadSpriteFromAtlas = true, bool resizeWidgetToSpriteDimensions = false)
        {
            if (serializedSprite == null)
                return;
            sprite.spriteName = serializedSprite.spriteName;
            if (resizeWidgetToSpriteDimensions && serializedSprite.width > 0)
            {
                sprite.width = serializedSprite.width;
                sprite.height = serializedSprite.height;
            }
        }
    }
}
