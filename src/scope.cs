using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Head_Shot_Z
{
    // SCOPE VARIABLES
    class scope
    {
        /// <summary>
        /// Holds the scope's state: its width, a position starting at 640, 360, reload and quick
        /// timers with their maximums, target and flash.
        /// </summary>
        public int Width = 250, Reload_Max = 80, Flash_Max = 6;
        public float Quick_Max = 30, Quick;
        public bool A_Pressed, LIVE, Missed;
        public Vector2 Position = new Vector2(640, 360);
        public int Target, Reload, Flash;
    }
}
