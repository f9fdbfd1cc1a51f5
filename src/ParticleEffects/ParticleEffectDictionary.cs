/*
 * Keeps the battle's particle effects both as a list, which BattleScene iterates to update and
 * draw them, and as named properties that actors read.
 */
using System.Collections.Generic;
using Bismuth.Framework.Particles;

namespace LazerValkyriez.ParticleEffects
{
    public class ParticleEffectDictionary : List<IParticleEffect>
    {
        public BasicParticleEffect Blood { get; set; }

        public BasicParticleEffect Damage { get; set; }

        public BasicParticleEffect Dust { get; set; }

        public BasicParticleEffect Dusty { get; set; }

        public List<IParticleEffect> Effects { get; private set; }

        public void LoadContent(MainGame game)
        {
            // Clearing first lets LoadContent run again for each match without duplicate entries;
            // each effect gets the game's shared pool before being added.
            this.Clear();

            Blood = game.LegacyContentManager.Load<BasicParticleEffect>("ParticleEffects/Blood", "Blood");
            Blood.Pool = game.Pool;
            this.Add(Blood);

            // Damage loads from its own file but with the same second argument as Blood.
            Damage = game.LegacyContentManager.Load<BasicParticleEffect>("ParticleEffects/Damage", "Blood");
            Damage.Pool = game.Pool;
            this.Add(Damage);

            Dust = game.LegacyContentManager.Load<BasicParticleEffect>("ParticleEffects/Dust", "Dust");
            Dust.Pool = game.Pool;
            this.Add(Dust);

            Dusty = game.LegacyContentManager.Load<BasicParticleEffect>("ParticleEffects/Dusty", "Dusty");
            Dusty.Pool = game.Pool;
            this.Add(Dusty);
        }
    }
}
