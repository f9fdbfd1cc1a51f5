/*
 * String keys for the sound cues that scenes look up through the sound manager, kept as constants
 * so callers avoid retyping literals.
 */
namespace LazerValkyriez.Audio
{
    public class CueNames
    {
        public const string Death = "Death";
        public const string Explosion = "Explosion";
        public const string Grass = "Grass";
        public const string Hit = "Hit";
        public const string Jetpack = "Jetpack";
        public const string Jump = "Jump";
        public const string Launch = "Launch";
        public const string Spawn = "Spawn";
        public const string Step = "Step";
        public const string PlanetJumper = "PlanetJumper";
        /// <summary>
        /// MenuScene.PlayMusic fetches this cue as the menu background music.
        /// </summary>
        public const string Title = "Title";
        public const string Select = "Select";
    }
}
