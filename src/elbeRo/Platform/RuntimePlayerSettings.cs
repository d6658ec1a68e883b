/*
 * Player settings of the build that the game reads at run time.
 */
using UnityEngine;

namespace elbeRo.Platform
{
    public static class RuntimePlayerSettings
    {
        public static string BundleVersion
        {
            get { return Application.version; }
        }
    }
}
