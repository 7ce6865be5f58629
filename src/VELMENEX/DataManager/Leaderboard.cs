/*
 * Declares an empty class with no members in the VELMENEX.DataManager namespace.
 */
namespace VELMENEX.DataManager
{
    public class Leaderboard
    {
    }
}
