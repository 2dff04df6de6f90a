/*
 * Holds end-of-level tally state: stage, bonus, points, several wait counters, and a counter that
 * starts at its maximum of 30.
 */
namespace Head_Shot_Z
{
    // ENDLEVEL VARIABLES
    class endlevel
    {
        public int Stage, Bonus, Points, Inc, Wait, Wait2, Wait3, Wait4, Wait5, Score_Counter, Wait_Max = 10;
        public float Counter = 30, Counter_Max = 30;
    }
}
