// Stand-in for the Bismuth framework: one action of a player, bound to a key and a gamepad button.
using Microsoft.Xna.Framework.Input;

namespace Bismuth.Framework.Input
{
    public class ActionInput
    {
        private readonly Keys _key;
        private readonly Buttons _button;

        public ActionInput(Keys key, Buttons button)
        {
            _key = key;
            _button = button;
        }

        /// <summary>
        /// Held now.
        /// </summary>
        public bool IsPressed { get; private set; }

        /// <summary>
        /// Down this frame and not the last.
        /// </summary>
        public bool IsPressedOnce { get; private set; }

        /// <summary>
        /// Reads the action once a frame.
        /// </summary>
        public void Update(KeyboardState keyboard, GamePadState gamePad)
        {
            var isDown = keyboard.IsKeyDown(_key) || gamePad.IsButtonDown(_button);
            IsPressedOnce = isDown && !IsPressed;
            IsPressed = isDown;
        }
    }
}
