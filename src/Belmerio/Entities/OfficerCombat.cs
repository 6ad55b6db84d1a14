/*
 * Each frame, Update first ticks the weapons. It lets the active one be used only when controls
 * are on, no queued action is running and the officer isn't sprinting. It then fires the active
 * weapon on its trigger and queues at most one new action from the other inputs. GetDuration times
 * the queued actions. Kick performs the melee strike: it posts an impact event at the foot and
 * damages the nearest hostile that FindMeleeTarget picks in front of the officer.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Turns the combat inputs into the active weapon's shots and into queued actions (reload,
    /// swap, kick, throw a grenade, drop a land mine), and performs the kick.
    /// </summary>
    public class OfficerCombat
    {
        /// <summary>
        /// Action durations in seconds, returned by GetDuration; the held grenade's use delay also
        /// reads the throw time from here.
        /// </summary>
        public const float THROW_GRENADE_DURATION = 0.8f;
        public const float DROP_LAND_MINE_DURATION = 0.8f;
        public const float KICK_DURATION = 0.6f;
        public const float SWAP_WEAPON_DURATION = 0.5f;
        /// <summary>
        /// Reach measured between the two bodies' surfaces, not centre to centre; Kick also places
        /// the foot half this far ahead.
        /// </summary>
        public const float KICK_REACH = 1.2f;
        /// <summary>
        /// Damage dealt to the target, also passed as the value of the kick's impact event.
        /// </summary>
        public const int KICK_DAMAGE = 25;
        /// <summary>
        /// A melee target must be within 45 degrees of where the officer faces (cos 45).
        /// </summary>
        const float MELEE_MINIMUM_DOT = 0.7071f;

        readonly Officer _officer;
        readonly KineticEnergyEventArgs _kineticEnergyEventArgs = new KineticEnergyEventArgs();

        public OfficerCombat(Officer officer)
        {
            _officer = officer;
        }

        /// <summary>
        /// How long an action keeps the officer busy.
        /// </summary>
        public static float GetDuration(Officer officer, eOfficerActionType actionType)
        {
            switch (actionType)
            {
                case eOfficerActionType.Reload:
                    // Casts the active weapon to GunBase, so this case assumes a gun is active
                    // when a reload is timed.
                    return ((GunBase)officer.Weapons.Active).ReloadDuration;
                case eOfficerActionType.ThrowGrenade:
                    return THROW_GRENADE_DURATION;
                case eOfficerActionType.DropLandMine:
                    return DROP_LAND_MINE_DURATION;
                case eOfficerActionType.Kick:
                    return KICK_DURATION;
                case eOfficerActionType.SwapActiveWeaponWithWeaponOnBack:
                case eOfficerActionType.SwapActiveWeaponWithWeaponAtSide:
                    return SWAP_WEAPON_DURATION;
                // Any action not listed takes no time.
                default:
                    return 0;
            }
        }

        public void Update(float timeElapsed, bool controlsAreEnabled)
        {
            var weapons = (OfficerWeapons)_officer.Weapons;
            var actionQueue = _officer.ActionQueue;
            // The officer is busy while any queued action has not completed.
            bool isBusy = !actionQueue.HasCompleted();
            bool canUseActive = controlsAreEnabled && !isBusy && !_officer.IsSprinting();
            // The weapons update every frame, even with controls disabled; only the right to use
            // the active one changes.
            weapons.Update(canUseActive, timeElapsed);

            if (!controlsAreEnabled)
                return;

            var input = GlobalAccess.TheInputManager;
            // Firing doesn't depend on the queue having room; a shot without aim held first raises
            // the weapon blindly.
            if (canUseActive && weapons.Active.WasTriggered())
            {
                if (!_officer.IsHoldingAim())
                    _officer.AimBlindly();
                weapons.Active.Use();
            }

            // When the queue is full, the remaining inputs this frame are dropped rather than
            // stored.
            if (actionQueue.IsFull())
                return;

            // The else-if chain handles at most one input per frame, with earlier inputs winning;
            // a reload goes through the officer's OnReload rather than straight into the queue.
            if (input.WasReleasedThenPressedDown(eInput.RunAndGunReload))
                _officer.OnReload();
            else if (!_officer.IsCloseToWeaponPickup && input.WasReleasedThenPressedDown(eInput.RunAndGunSwapWeapons))
                actionQueue.Add(eOfficerActionType.SwapActiveWeaponWithWeaponOnBack);
            else if (input.WasReleasedThenPressedDown(eInput.RunAndGunSwapToSideArm))
                actionQueue.Add(eOfficerActionType.SwapActiveWeaponWithWeaponAtSide);
            else if (input.WasReleasedThenPressedDown(eInput.RunAndGunKick))
                actionQueue.Add(eOfficerActionType.Kick);
            else if (weapons.Secondary.ReadyToUse && weapons.Secondary.WasTriggered())
                actionQueue.Add(weapons.Secondary.WeaponType == eWeaponType.IMC_HeldLandMine
                    ? eOfficerActionType.DropLandMine
                    : eOfficerActionType.ThrowGrenade);
        }

        /// <summary>
        /// Kicks the nearest hostile in reach in front of the officer.
        /// </summary>
        public void Kick()
        {
            // Foot offset in the weapon parent's space: 0.3 down and half the reach forward along
            // negative Z.
            var footPosition = _officer.GetWeaponParentPosition(new Vector3(0.0f, -0.3f, -KICK_REACH * 0.5f));
            // The impact event is posted whether or not anything is hit.
            _kineticEnergyEventArgs.Setup(eKineticEnergyEventType.ImpactFromKickThrown, footPosition, _officer.CurrentVelocity, KICK_DAMAGE);
            _kineticEnergyEventArgs.Substance = eSubstance.None;
            _kineticEnergyEventArgs.BaseEntityAttachedTo = _officer;
            KineticEnergyEvents.Post(_officer, _kineticEnergyEventArgs);

            var target = FindMeleeTarget(_officer, KICK_REACH);
            if (target != null)
                target.OnHit(_officer, eDamageType.Kick, KICK_DAMAGE);
        }

        /// <summary>
        /// The nearest living hostile whose body is within reach and in front of the officer, or
        /// null.
        /// </summary>
        public static IBaseEntityInterface FindMeleeTarget(Officer officer, float reach)
        {
            IBaseEntityInterface nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (var hostile in GlobalAccess.TheScene.Hostiles)
            {
                if (!hostile.IsAlive)
                    continue;
                // Gap between the bodies: centres 2.0 apart with radii 0.5 and 0.4 give 1.1,
                // within the 1.2 reach.
                float distance = Vector3.Distance(officer.Position, hostile.Position) - hostile.Radius - officer.Radius;
                // Skipping distances not below the best so far keeps the first of several equally
                // near hostiles.
                if (distance > reach || distance >= nearestDistance)
                    continue;
                var toHostile = hostile.Position - officer.Position;
                // Height is dropped so only the horizontal direction counts in the angle test.
                toHostile.Y = 0;
                // With a unit horizontal facing, a hostile 30 degrees off gives a dot of 0.87 and
                // passes; one 60 degrees off gives 0.5 and is skipped.
                if (Vector3.Dot(Vector3.Normalize(toHostile), officer.Facing) < MELEE_MINIMUM_DOT)
                    continue;
                nearest = hostile;
                nearestDistance = distance;
            }
            return nearest;
        }
    }
}
