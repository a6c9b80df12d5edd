/*
 * Defines a callback that receives a game object together with particle collision events and their
 * count.
 */
using System.Collections.Generic;

namespace DigitalRuby.ThunderAndLightning
{
    public interface ICollisionHandler
    {
        void HandleCollision(UnityEngine.GameObject obj, List<UnityEngine.ParticleCollisionEvent> collision, int collisionCount);
    }
}
