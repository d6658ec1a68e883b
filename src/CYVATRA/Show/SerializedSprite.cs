/*
 * A sprite named by its atlas and sprite name, with its size in pixels, as the costume previews
 * store it.
 */
using System;

namespace CYVATRA.Show
{
    [Serializable]
    public class SerializedSprite
    {
        public string atlasName;
        public string spriteName;
        public int width;
        public int height;
    }
}
