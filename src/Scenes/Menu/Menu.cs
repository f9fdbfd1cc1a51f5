/*
 * Holds a planet visual and its menu items, with one selected index that Next and Previous move
 * through, wrapping at both ends. The camera centres on the planet's world position and zooms by
 * Zoom, which starts at 1. At least one item is needed: with none, MenuItem throws and the modulo
 * divides by zero.
 */
using Bismuth.Framework.Visuals;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Scenes.Menu
{
    /// <summary>
    /// The items around one planet of the menu world.
    /// </summary>
    public class Menu
    {
        private readonly IGameVisual _planet;
        private readonly MenuItem[] _items;
        private int _selected;

        public Menu(IGameVisual planet, params MenuItem[] items)
        {
            _planet = planet;
            _items = items;
            Zoom = 1;
        }

        public float Zoom { get; set; }

        /// <summary>
        /// Where the camera centres.
        /// </summary>
        public Vector2 Position
        {
            get { return _planet.WorldPosition; }
        }

        public MenuItem MenuItem
        {
            get { return _items[_selected]; }
        }

        public void Next()
        {
            // With three items, Next from index 2 wraps to 0.
            _selected = (_selected + 1) % _items.Length;
        }

        public void Previous()
        {
            // Length is added before subtracting 1 so the value never goes negative before the
            // modulo: with three items, Previous from 0 gives (0 + 3 - 1) % 3 = 2.
            _selected = (_selected + _items.Length - 1) % _items.Length;
        }
    }
}
