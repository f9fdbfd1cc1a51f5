/*
 * Holds the display size and whether the game runs full screen.
 */
namespace LazerValkyriez
{
    public class DisplaySettings
    {
        public bool IsFullScreen { get; set; }

        public int Width { get; set; }
        
        public int Height { get; set; }
    }
}
