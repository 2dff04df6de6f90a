/*
 * Holds one person's state, whether human or zombie: position, direction, walkway, bite, hunger,
 * hit and death counters, and three textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Head_Shot_Z
{
    class person
    {
        public int Flash_Max = 6, Hunger_Max = 300, Run_Counter_Max = 120;
        public float X_Counter_Max = 5, Death_Counter_Max = 120;
        public Vector2 Position, Direction;
        public Vector3 Walkway;
        public int Flash_Counter, Target, Attacker, Bite_Timer, Hunger, Run_Counter;
        public bool Is_Hit, Is_Zombie, Is_Biting, Is_Being_Bitten, Is_Targeted;
        public float X_Counter, Drop, Death_Counter, Change, Change_Delay;
        public Texture2D Image, Zombie, Headless;
        public int Flash;

        public person(int bite_timer_max)
        {
            // Change starts at the bite timer maximum passed in by the caller.
            Change = bite_timer_max;
            // Each countdown starts full at its maximum, so Death_Counter begins at 120 and
            // X_Counter at 5.
            Death_Counter = Death_Counter_Max;
            Drop = 0.01f;
            Flash_Counter = 120;
            X_Counter = X_Counter_Max;
            Target = -1;
        }
    }
}
