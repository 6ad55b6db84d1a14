/*
 * Carries a health event's type, damage type and world position; Setup overwrites all three public
 * fields in one call, so an existing instance can be refilled for each event.
 */
using System;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public class HealthEventArgs : EventArgs
    {
        public eHealthEventType Type;
        public Vector3 Position;
        public eDamageType DamageType;

        public void Setup(eHealthEventType type, eDamageType damageType, Vector3 position)
        {
            this.Type = type;
            this.DamageType = damageType;
            this.Position = position;
        }
    }
}
