// Stand-in for the Standard Assets image effects: behaviours that hold the settings the scripts drive; drawing is the renderer's job.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1f;
    }

    public class DepthOfField : MonoBehaviour
    {
        public float focalLength = 10f;
        public float aperture = 0.5f;
    }

    public class BlurOptimized : MonoBehaviour
    {
        public float blurStrength;
    }
}
