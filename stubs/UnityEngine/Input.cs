// Stands in for the Unity engine's input manager: axes and buttons, fed by the host program.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static Dictionary<string, float> held = new Dictionary<string, float>();
        static HashSet<string> down = new HashSet<string>();

        // For the host: what is held from the next frame on; each input that is not 0 counts as pressed in
        // that first frame. A held button reads 1.
        public static void Hold(IDictionary<string, float> inputs)
        {
            held = new Dictionary<string, float>(inputs);
            down = new HashSet<string>(held.Where(i => i.Value != 0).Select(i => i.Key));
        }

        internal static void EndFrame() => down.Clear();

        public static float GetAxisRaw(string axisName) => held.TryGetValue(axisName, out float value) ? value : 0;

        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    }
}
