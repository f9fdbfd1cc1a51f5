// Stand-in for the Bismuth framework: plays the cues of the game's XACT sound bank.
using Microsoft.Xna.Framework.Audio;

namespace Bismuth.Framework.Audio
{
    public class SoundManager
    {
        private readonly AudioEngine _engine;
        private readonly SoundBank _soundBank;

        public SoundManager(string settingsFile, string soundBankFile)
        {
            _engine = new AudioEngine(settingsFile);
            _soundBank = new SoundBank(_engine, soundBankFile);
        }

        public Cue GetCue(string name)
        {
            return _soundBank.GetCue(name);
        }

        /// <summary>
        /// Lets the engine move its cues on, once a frame.
        /// </summary>
        public void Update()
        {
            _engine.Update();
        }
    }
}
