/*
 * Holds one score entry: a name, its score and a level.
 */
namespace Head_Shot_Z
{
    public class score
    {
        public string Name;
        public int Score;
        public int Level;
    }
}
