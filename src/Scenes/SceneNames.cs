/*
 * Constant keys for scenes registered with the scene manager.
 */
namespace LazerValkyriez.Scenes
{
    public class SceneNames
    {
        public const string Battle = "Battle";
        public const string Menu = "Menu";
        public const string Credit = "Credit";
    }
}
