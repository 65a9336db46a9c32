// A stand-in for the two Standard Assets image effects that the game's camera carries: they hold
// the values that the game sets; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize;
    }

    public class Fisheye : MonoBehaviour
    {
        public float strengthX;
        public float strengthY;
    }
}
