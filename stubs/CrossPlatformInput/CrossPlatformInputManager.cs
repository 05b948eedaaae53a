// Stand-in for Unity's standard-assets input (UnityStandardAssets.CrossPlatformInput), not the real one.
// Only the "Horizontal" axis, from the arrow keys and A/D.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            if (name != "Horizontal")
            {
                return 0f;
            }
            float axis = 0f;
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                axis -= 1f;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                axis += 1f;
            }
            return axis;
        }
    }
}
