using System;
using Belmerio.Core;

using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
	/// Specifies data for the <see cref="KineticEnergyEvents">Kinetic Energy</see> Event.
    /// </summary>
	public class KineticEnergyEventArgs : EventArgs
	{
        /// <summary>
		/// Specifies the event type.
		/// </summary>
        public eKineticEnergyEventType Type;
        
        /// <summary>
        /// Each Setup overload writes only the fields it takes. Fields it does not take keep the
        /// values left by an earlier Setup on the same instance.
        /// </summary>
        public Vector3 Position;

        public Vector3 Velocity;

        public float Power;

        public eSubstance Substance;

        /// <summary>
        /// Only the overload that takes an entity sets this. Instances filled by the other
        /// overloads keep their previous reference, or null.
        /// </summary>
        public IBaseEntityInterface BaseEntityAttachedTo;
        
        /// <summary>
        /// Creates a message structure by setting values.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="position">The position.</param>
        public void Setup(eKineticEnergyEventType type, Vector3 position)
        {
            // Substance, Power, Velocity and BaseEntityAttachedTo are left unchanged here.
            this.Type       = type;
            this.Position   = position;
        }

        /// <summary>
        /// Creates a message structure by setting values.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="position">The position.</param>
        /// <param name="substance">The substance.</param>
        public void Setup(eKineticEnergyEventType type, Vector3 position, eSubstance substance)
        {
            // Velocity, Power and BaseEntityAttachedTo are left unchanged here.
            this.Type = type;
            this.Position = position;
            this.Substance = substance;
        }

        /// <summary>
        /// Creates a message structure by setting values.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="position">The position of the <see cref="Belmerio.Entity"/> that the message is being sent to or about.</param>
        /// <param name="power">Usually, the power of the <see cref="Substance"/> that the <see cref="Belmerio.Entity"/> would take.</param>
        public void Setup(eKineticEnergyEventType type, Vector3 position, float power)
        {
            // Velocity, Substance and BaseEntityAttachedTo are left unchanged here.
            this.Type = type;
            this.Position = position;
            this.Power = power;
        }

        /// <summary>
        /// Creates a message structure by setting values.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="position">The position of the <see cref="Belmerio.Entity"/> that the message is being sent to or about.</param>
        /// <param name="velocity">Velocity can be used if the event has a connected <see cref="Velocity"/>.</param>
        /// <param name="power">Usually, the power of the <see cref="Substance"/> that the <see cref="Belmerio.Entity"/> would take.</param>
        public void Setup(eKineticEnergyEventType type, Vector3 position, Vector3 velocity, float power)
        {
            // Substance and BaseEntityAttachedTo are left unchanged here.
            this.Type = type;
            this.Position = position;
            this.Velocity = velocity;
            this.Power = power;
        }

        /// <summary>
        /// Creates a message structure by setting values.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="baseEntityAttachedTo">The entity the event happened to.</param>
        /// <param name="substance">The substance.</param>
        /// <param name="power">The power.</param>
        public void Setup(eKineticEnergyEventType type, IBaseEntityInterface baseEntityAttachedTo, eSubstance substance, float power)
        {
            // Position and Velocity are left unchanged here. The event is described by the entity
            // rather than by a point.
            this.Type = type;
            this.BaseEntityAttachedTo = baseEntityAttachedTo;
            this.Substance = substance;
            this.Power = power;
        }
    } //end KineticEnergyEventArgs.
}
