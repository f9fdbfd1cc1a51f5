// Stand-in for the Bismuth framework: the actors of a battle and their physics.
using System.Collections.Generic;
using Bismuth.Framework.Physics;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Environment
{
    public class World
    {
        private readonly List<Actor> _actors = new List<Actor>();
        private readonly List<Actor> _added = new List<Actor>();
        private readonly List<Actor> _removed = new List<Actor>();
        private bool _isUpdating;

        public IPhysicsSimulator PhysicsSimulator { get; set; }

        public IEnumerable<Actor> Actors
        {
            get { return _actors; }
        }

        /// <summary>
        /// Adds an actor; during Update it joins once the update is over.
        /// </summary>
        public void Add(Actor actor)
        {
            if (_isUpdating)
            {
                _added.Add(actor);
                return;
            }

            _actors.Add(actor);
            actor.World = this;
            PhysicsSimulator.Add(actor.Body);
        }

        /// <summary>
        /// Removes an actor; during Update it leaves once the update is over.
        /// </summary>
        public void Remove(Actor actor)
        {
            if (_isUpdating)
            {
                _removed.Add(actor);
                return;
            }

            if (_actors.Remove(actor))
            {
                actor.World = null;
                PhysicsSimulator.Remove(actor.Body);
            }
        }

        public void Update(GameTime gameTime)
        {
            _isUpdating = true;
            PhysicsSimulator.Update(gameTime);
            foreach (var actor in _actors)
                actor.Update(gameTime);
            _isUpdating = false;

            _removed.ForEach(Remove);
            _added.ForEach(Add);
            _removed.Clear();
            _added.Clear();
        }
    }
}
