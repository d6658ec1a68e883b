/*
 * A sprite named by its atlas and sprite name, as the costume previews store it.
 */
using System;

namespace CYVATRA.Show
{
    [Serializable]
    public class SerializedSprite
    {
        public string atlasName;
        public string spriteName;
    }
}
