/*
 * Declares an empty WorldInfo class with no members.
 */
namespace LazerValkyriez
{
    public class WorldInfo
    {
    }
}
