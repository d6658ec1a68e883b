/*
 * Marks a rival on screen with its picture: Activate shows the indicator with the image set.
 */
using CYVATRA.Show;
using elbeRo.Legacy.NGUIExtensions.Extension;
using UnityEngine;

namespace CYVATRA.UI
{
    public class AddTargetIndicator : MonoBehaviour
    {
        [SerializeField]
        private UISprite icon;

        public SerializedSprite Image { get; set; }

        public void Activate()
        {
            icon.ApplySerializedSprite(Image);
            icon.gameObject.SetActive(true);
        }
    }
}
