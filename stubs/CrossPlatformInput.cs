// Stand-in for the third-party CrossPlatformInputManager: its axes are the engine stand-in's
// Input axes.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
