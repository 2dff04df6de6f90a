/*
 * Possible outcomes of a shot, from no result to hitting the killer.
 */
namespace Head_Shot_Z
{
    enum ShotResult
    {
        None,
        Miss,
        Innocent,
        Killer
    }
}
