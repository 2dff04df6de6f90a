/*
 * Holds hit and miss tallies per round and in total, plus a flash counter.
 */
namespace Head_Shot_Z
{
    // ACCURACY VARIABLES
    class accuracy
    {
        public int Round_Hits, Total_Hits, Round_Misses, Total_Misses, Round, Total, Casualties;
        public int Flash_Max = 6, Flash;
    }
}
