// Stand-ins for the engine's standard assets and the PlayerPrefsX helper that the game imports:
// input axes (held by the host as a keyboard would), the motion blur effect (a behaviour switched on
// and off, nothing drawn) and int arrays kept through PlayerPrefs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0;
        }

        // For the host: holds the axis at this value until changed.
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : Behaviour
    {
    }
}

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key);
        return s == "" ? new int[0] : s.Split(',').Select(int.Parse).ToArray();
    }
}
