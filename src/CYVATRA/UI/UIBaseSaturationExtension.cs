/*
 * Greys a UI object out or gives it back its colour: the saturation (1 full colour, 0 grey) its
 * widgets are drawn with is kept on a UIBaseSaturation component of the object.
 */
using UnityEngine;

namespace CYVATRA.UI
{
    public class UIBaseSaturation : MonoBehaviour
    {
        public float saturation = 1.0f;
    }

    public static class UIBaseSaturationExtension
    {
        public static void SetSaturation(this GameObject gameObject, float saturation)
        {
            UIBaseSaturation component = gameObject.GetComponent<UIBaseSaturation>();
            if (component == null)
                component = gameObject.AddComponent<UIBaseSaturation>();
            component.saturation = saturation;
        }
    }
}
