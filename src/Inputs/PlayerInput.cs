/*
 * Groups one ActionInput per player action; BattleScene reads FireA and FireB to respawn and Exit
 * to leave, and CreditScene reads Exit and FireA.
 */
using Bismuth.Framework.Input;
using Microsoft.Xna.Framework.Input;

namespace LazerValkyriez.Inputs
{
    public class PlayerInput
    {
        public ActionInput FireA { get; set; }

        public ActionInput FireB { get; set; }

        public ActionInput Jump { get; set; }
        
        public ActionInput Up { get; set; }

        public ActionInput Down { get; set; }

        public ActionInput Left { get; set; }

        public ActionInput Right { get; set; }

        public ActionInput Exit { get; set; }
    }
}
