/*
 * Holds per-human shot state; the constructor stores the human flag and starts the shot counter
 * full, at its maximum of 60.
 */
namespace Head_Shot_Z
{
    // HUMAN VARIABLES
    class Human
    {
        public float Shot_Counter_Max = 60;
        public bool Is_Human, Is_Shot;
        public float Shot_Counter, X, Target_X;

        public Human(bool is_human)
        {
            Is_Human = is_human;
            Shot_Counter = Shot_Counter_Max;
        }
    }
}
