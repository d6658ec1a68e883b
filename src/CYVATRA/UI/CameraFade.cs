/*
 * Fades the camera to black and back around menu changes. No renderer runs here, so each fade is
 * done at once and calls its completion right away.
 */
using System;

namespace CYVATRA.UI
{
    public static class CameraFade
    {
        public static void FadeIn(Action onComplete = null)
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public static void FadeOut(Action onComplete = null)
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
