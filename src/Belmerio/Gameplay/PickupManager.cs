/*
 * Runs a fixed pool of ground pickups (ammo, held grenades, held land mines and weapons) that
 * appear when enemies die, nests are destroyed, searches finish or cutscenes end, and are
 * collected or swapped by the current officer. Each pool slot index is shared by the Pickup, its
 * casing model instance and its point light, and two index lists track which slots are free and
 * which are in use. Initialize must run first to build the pool, load the drop tables and
 * subscribe to events. After that, Update scans every slot each frame: ammo and stackable
 * secondaries are collected on contact, and the nearest weapon in reach is offered as a swap.
 * DrawModels and QueueAdditiveModelInstances then render the spinning weapon models and the
 * casings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.HUD;
using Belmerio.RenderTree;
using Belmerio.Settings;

namespace Belmerio.Gameplay
{
    public class PickupManager
    {
        /// <summary>
        /// Read from the settings once, when the class's static fields are initialized, so an ammo
        /// pickup for this weapon grants one clip; later changes to the setting do not reach this
        /// field.
        /// </summary>
        public static int ASSAULT_RIFLE_PICKUP_AMOUNT =
            SettingsSingleton.Instance.Weapon.assaultRifle.clipSize;
        public static int GRENADE_LAUNCHER_PICKUP_AMOUNT = 2;
        public static int SHOTGUN_PICKUP_AMOUNT = 3;
        public static int PLASMA_RIFLE_PICKUP_AMOUNT = 10;
        public static int ROCKET_LAUNCHER_PICKUP_AMOUNT = 1;
        public static int SNIPER_RIFLE_PICKUP_AMOUNT = 3;
        /// <summary>
        /// Height above the officer's feet at which a weapon given up in a swap is placed.
        /// </summary>
        private const float DROP_VERTICAL_OFFSET = 0.4f;
        /// <summary>
        /// Size of the pool; every per-slot array, list and light batch is sized to it, and every
        /// loop over slots runs to it.
        /// </summary>
        private const int MAXIMUM_SIMULTANEOUS_PICKUPS = 32;
        /// <summary>
        /// Squared horizontal reach, so the reach radius is 1.5 units without taking a square root.
        /// </summary>
        private static float CLOSE_2D_PROXIMITY_THRESHOLD_SQUARED = 2.25f;
        /// <summary>
        /// Upper limit on how far above the officer a pickup may sit and still be in reach.
        /// </summary>
        private static float CLOSE_VERTICAL_PROXIMITY_THRESHOLD = 5f;
        private static readonly Vector3 WEAPON_OFFSET =
            new Vector3(0f, -0.06f, -0.16f);
        /// <summary>
        /// Casing texture scroll rate; only the X coordinate moves.
        /// </summary>
        private static readonly Vector2 TEXTURE_OFFSET_PER_SECOND =
            new Vector2(0.3f, 0f);
        /// <summary>
        /// Degrees per second; a negative value spins the displayed weapons clockwise seen from
        /// above.
        /// </summary>
        private static float WEAPON_ROTATION_SPEED = -180f;
        private readonly Vector3 WEAPON_SWAP_PROMT_WORLD_OFFSET =
            new Vector3(0f, 0.35f, 0f);
        /// <summary>
        /// The offset is applied before the per-frame Y rotation in DrawModels, so the small offset
        /// turns with the weapon instead of staying fixed.
        /// </summary>
        private readonly Matrix WEAPON_LOCAL_TRANSFORM =
            Matrix.CreateTranslation(WEAPON_OFFSET) *
            Matrix.CreateScale(1f);

        /// <summary>
        /// One casing instance per pool slot, indexed like _pickups; ConstructPickups sets its
        /// Count to the full pool so all slots are submitted when drawn.
        /// </summary>
        private readonly CountedArray<ModelInstance> _casings =
            new CountedArray<ModelInstance>(MAXIMUM_SIMULTANEOUS_PICKUPS);
        private readonly PointLightBatch _lights =
            new PointLightBatch();
        /// <summary>
        /// One reusable instance that DrawModels moves to each weapon pickup in turn and draws once
        /// per pickup.
        /// </summary>
        private readonly CountedArray<ModelInstance> _singleWeaponModel =
            new CountedArray<ModelInstance>(1);
        private readonly CountedArray<Pickup> _pickups =
            new CountedArray<Pickup>(MAXIMUM_SIMULTANEOUS_PICKUPS);

        /// <summary>
        /// Free slot indices. AllocatePickup takes from the front, and Recycle appends to the back,
        /// so the slot freed longest ago is reused first.
        /// </summary>
        private readonly List<int> _availablePickupIndices =
            new List<int>(MAXIMUM_SIMULTANEOUS_PICKUPS);
        /// <summary>
        /// Occupied slot indices in allocation order. The front entry is the oldest pickup, which
        /// EnsureAvailablePickupExists reclaims when the pool is full.
        /// </summary>
        private readonly List<int> _inUsePickupIndices =
            new List<int>(MAXIMUM_SIMULTANEOUS_PICKUPS);
        /// <summary>
        /// Slot of the nearest swappable pickup in reach this frame, or -1 when there is none;
        /// IterateThroughAll resets it each frame.
        /// </summary>
        public int _closestWeaponPickupIndex;
        private float _distanceToClosestWeaponPickupSquared;

        /// <summary>
        /// A single instance reused for every event this class posts; it is set up again before
        /// each Post.
        /// </summary>
        private readonly InteractEventArgs _interactEventArgs =
            new InteractEventArgs();

        /// <summary>
        /// Each enemy kind has a pair of tables, one giving how many pickups drop and one giving
        /// the type of each drop; ConstructTables loads them from the settings.
        /// </summary>
        private readonly PickupTable _urchinAmounts = new PickupTable();
        private readonly PickupTable _urchinTypes = new PickupTable();
        private readonly PickupTable _alphaUrchinAmounts = new PickupTable();
        private readonly PickupTable _alphaUrchinTypes = new PickupTable();
        private readonly PickupTable _echinodAmounts = new PickupTable();
        private readonly PickupTable _echinodTypes = new PickupTable();
        private readonly PickupTable _alphaEchinodAmounts = new PickupTable();
        private readonly PickupTable _alphaEchinodTypes = new PickupTable();
        private readonly PickupTable _destroyedNestAmounts = new PickupTable();
        private readonly PickupTable _destroyedNestTypes = new PickupTable();
        private Vector2 _textureOffset;
        private float _weaponYaw;
        private readonly Pulser _weaponAltitudePulser =
            new Pulser(0f, 0.16f, 1f);

        /// <summary>
        /// Rolls the drop count once, then rolls a separate type for each drop. All of them start
        /// at the same death position with random velocity so they scatter. A roll of 0 spawns
        /// nothing.
        /// </summary>
        private void SpawnUrchinPickups(Vector3 position)
        {
            int amount = _urchinAmounts.GetRandomResult();
            for (int i = 0; i < amount; ++i)
            {
                ePickupType pickupType = (ePickupType)_urchinTypes.GetRandomResult();
                SpawnPickup(pickupType, position, true);
            }
        }

        private void SpawnAlphaUrchinPickups(Vector3 position)
        {
            int amount = _alphaUrchinAmounts.GetRandomResult();
            for (int i = 0; i < amount; ++i)
            {
                ePickupType pickupType = (ePickupType)_alphaUrchinTypes.GetRandomResult();
                SpawnPickup(pickupType, position, true);
            }
        }

        private void SpawnEchinodPickups(Vector3 position)
        {
            int amount = _echinodAmounts.GetRandomResult();
            for (int i = 0; i < amount; ++i)
            {
                ePickupType pickupType = (ePickupType)_echinodTypes.GetRandomResult();
                SpawnPickup(pickupType, position, true);
            }
        }

        private void SpawnAlphaEchinodPickups(Vector3 position)
        {
            int amount = _alphaEchinodAmounts.GetRandomResult();
            for (int i = 0; i < amount; ++i)
            {
                ePickupType pickupType = (ePickupType)_alphaEchinodTypes.GetRandomResult();
                SpawnPickup(pickupType, position, true);
            }
        }

        /// <summary>
        /// Unlike the enemy drops, weapon results go through SpawnWeaponPickup so they carry the
        /// weapon's starting ammo. Ammo and held explosives go through SpawnPickup, and any other
        /// rolled type spawns nothing for that roll.
        /// </summary>
        private void SpawnDestroyedNestPickups(Vector3 position)
        {
            int amount = _destroyedNestAmounts.GetRandomResult();
            for (int i = 0; i < amount; ++i)
            {
                ePickupType pickupType = (ePickupType)_destroyedNestTypes.GetRandomResult();
                switch (pickupType)
                {
                    case ePickupType.WeaponAssaultRifle:
                    case ePickupType.WeaponGrenadeLauncher:
                    case ePickupType.WeaponPlasmaRifle:
                    case ePickupType.WeaponRocketLauncher:
                    case ePickupType.WeaponShotgun:
                    case ePickupType.WeaponSniperRifle:
                        SpawnWeaponPickup(pickupType, position, true);
                        break;
                    case ePickupType.Ammo:
                    case ePickupType.HeldGrenades:
                    case ePickupType.HeldLandMines:
                        SpawnPickup(pickupType, position, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Takes a pool slot, sets the pickup's ammo to that weapon's configured starting ammo,
        /// spawns it, and posts a SpawnPickup interact event.
        /// </summary>
        private void SpawnWeaponPickup(ePickupType pickupType,
            Vector3 position, bool randomVelocity)
        {
            int index = AllocatePickup();
            Pickup pickup = _pickups.Contents[index];
            switch (pickupType)
            {
                case ePickupType.WeaponAssaultRifle:
                    pickup.Amount = SettingsSingleton.Instance.Weapon.assaultRifle.startingAmmo;
                    break;
                case ePickupType.WeaponGrenadeLauncher:
                    pickup.Amount = SettingsSingleton.Instance.Weapon.grenadeLauncher.startingAmmo;
                    break;
                case ePickupType.WeaponPlasmaRifle:
                    pickup.Amount = SettingsSingleton.Instance.Weapon.plasmaRifle.startingAmmo;
                    break;
                case ePickupType.WeaponRocketLauncher:
                    pickup.Amount = SettingsSingleton.Instance.Weapon.rocketLauncher.startingAmmo;
                    break;
                case ePickupType.WeaponShotgun:
                    pickup.Amount = SettingsSingleton.Instance.Weapon.shotgun.startingAmmo;
                    break;
                case ePickupType.WeaponSniperRifle:
                    pickup.Amount = SettingsSingleton.Instance.Weapon.sniperRifle.startingAmmo;
                    break;
                default:
                    // A non-weapon type returns here after AllocatePickup has already moved the
                    // slot to the in-use list.
                    return; // Shouldn't get here.
            }
            pickup.Spawn(pickupType, ref _casings.Contents[index], _lights,
                index, position, randomVelocity);
            _interactEventArgs.SetupFromNull(eInteractEventType.SpawnPickup);
            InteractEvents.Post(this, _interactEventArgs);
        }

        /// <summary>
        /// Turns a search or cutscene drop type into a pickup. It passes false for random velocity
        /// so the item stays where it was dropped. A None drop type, or any other type not listed,
        /// spawns nothing.
        /// </summary>
        private void SpawnDroppedItem(eDropType dropType, Vector3 position)
        {
            switch (dropType)
            {
                case eDropType.Ammo:
                    SpawnPickup(ePickupType.Ammo, position, false);
                    break;
                case eDropType.HeldGrenades:
                    SpawnPickup(ePickupType.HeldGrenades, position, false);
                    break;
                case eDropType.HeldLandMines:
                    SpawnPickup(ePickupType.HeldLandMines, position, false);
                    break;
                case eDropType.WeaponAssaultRifle:
                    SpawnWeaponPickup(ePickupType.WeaponAssaultRifle, position, false);
                    break;
                case eDropType.WeaponGrenadeLauncher:
                    SpawnWeaponPickup(ePickupType.WeaponGrenadeLauncher, position, false);
                    break;
                case eDropType.WeaponPlasmaRifle:
                    SpawnWeaponPickup(ePickupType.WeaponPlasmaRifle, position, false);
                    break;
                case eDropType.WeaponRocketLauncher:
                    SpawnWeaponPickup(ePickupType.WeaponRocketLauncher, position, false);
                    break;
                case eDropType.WeaponShotgun:
                    SpawnWeaponPickup(ePickupType.WeaponShotgun, position, false);
                    break;
                case eDropType.WeaponSniperRifle:
                    SpawnWeaponPickup(ePickupType.WeaponSniperRifle, position, false);
                    break;
                default:
                    // Do nothing.
                    break;
            }
        }

        /// <summary>
        /// Amount is written after Spawn, so held grenades and land mines always hold exactly 1.
        /// Other types keep whatever Amount the Pickup already has.
        /// </summary>
        private void SpawnPickup(ePickupType pickupType, Vector3 position,
            bool randomVelocity)
        {
            int index = AllocatePickup();
            Pickup pickup = _pickups.Contents[index];
            pickup.Spawn(pickupType, ref _casings.Contents[index], _lights,
                index, position, randomVelocity);
            if (pickup.IsSecondaryWeaponType())
                pickup.Amount = 1;
            _interactEventArgs.SetupFromNull(eInteractEventType.SpawnPickup);
            InteractEvents.Post(this, _interactEventArgs);
        }

        /// <summary>
        /// Adds a fixed amount of ammo to whichever weapon the officer's loadout reports as the
        /// ammo target, frees the slot, logs a localized message and posts a PickupAmmo event. If
        /// that weapon type is not one of the six listed, the method returns before freeing the
        /// slot, so the pickup stays in the world and is tried again next frame.
        /// </summary>
        private void CollectAmmo(int index)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            eWeaponType weaponType = officer.Weapons.GetPickupType();
            eTextTag tag;
            switch (weaponType)
            {
                case eWeaponType.IMC_AssaultRifle:
                    officer.Weapons.PickupAmmo(eWeaponType.IMC_AssaultRifle,
                        ASSAULT_RIFLE_PICKUP_AMOUNT);
                    tag = eTextTag.PickedUpAssaultRifleAmmo;
                    break;
                case eWeaponType.IMC_GrenadeLauncher:
                    officer.Weapons.PickupAmmo(eWeaponType.IMC_GrenadeLauncher,
                        GRENADE_LAUNCHER_PICKUP_AMOUNT);
                    tag = eTextTag.PickedUpGrenadeLauncherAmmo;
                    break;
                case eWeaponType.IMC_PlasmaRifle:
                    officer.Weapons.PickupAmmo(eWeaponType.IMC_PlasmaRifle,
                        PLASMA_RIFLE_PICKUP_AMOUNT);
                    tag = eTextTag.PickedUpPlasmaRifleAmmo;
                    break;
                case eWeaponType.IMC_RocketLauncher:
                    officer.Weapons.PickupAmmo(eWeaponType.IMC_RocketLauncher,
                        ROCKET_LAUNCHER_PICKUP_AMOUNT);
                    tag = eTextTag.PickedUpRocketLauncherAmmo;
                    break;
                case eWeaponType.IMC_Shotgun:
                    officer.Weapons.PickupAmmo(eWeaponType.IMC_Shotgun,
                        SHOTGUN_PICKUP_AMOUNT);
                    tag = eTextTag.PickedUpShotgunAmmo;
                    break;
                case eWeaponType.IMC_SniperRifle:
                    officer.Weapons.PickupAmmo(eWeaponType.IMC_SniperRifle,
                        SNIPER_RIFLE_PICKUP_AMOUNT);
                    tag = eTextTag.PickedUpSniperRifleAmmo;
                    break;
                default:
                    return; // Shouldn't get here.
            }
            DeallocatePickup(index);
            GlobalAccess.TheEventLogger.LogPickup(LocalizationHelper.GetStringBuilder(tag));
            _interactEventArgs.SetupFromNull(eInteractEventType.PickupAmmo);
            InteractEvents.Post(this, _interactEventArgs);
        }

        /// <summary>
        /// Three cases apply. If the officer already carries held grenades, the count is added and
        /// the pickup is consumed. If the current secondary has no ammo, grenades replace it
        /// outright. Otherwise the pickup only becomes a swap candidate, so the player has to press
        /// the collect input to exchange secondaries.
        /// </summary>
        private void CheckForCollectingGrenades(int index, Vector3 deltaToPickup)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            IWeaponInterface secondary = officer.Weapons.Secondary;
            if (secondary.WeaponType == eWeaponType.IMC_HeldGrenade)
            {
                CollectAdditionalHeldGrenades(index);
            }
			else if (0 == secondary.TotalAmmo)
			{
				Pickup pickup = _pickups.Contents[index];
                officer.Weapons.PickupSecondary(officer, eWeaponType.IMC_HeldGrenade, pickup.Amount);
                DeallocatePickup(index);
			}
			else
			{
				UpdateDistanceToClosestSwapablePickup(index, deltaToPickup);
			}
        }

        /// <summary>
        /// Follows the same three-way rule as CheckForCollectingGrenades, but for land mines.
        /// </summary>
        private void CheckForCollectingLandMines(int index, Vector3 deltaToPickup)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            IWeaponInterface secondary = officer.Weapons.Secondary;
            if (secondary.WeaponType == eWeaponType.IMC_HeldLandMine)
            {
                CollectAdditionalHeldLandMines(index);
            }
			else if (0 == secondary.TotalAmmo)
			{
				Pickup pickup = _pickups.Contents[index];
                officer.Weapons.PickupSecondary(officer, eWeaponType.IMC_HeldLandMine, pickup.Amount);
                DeallocatePickup(index);
			}
			else
			{
				UpdateDistanceToClosestSwapablePickup(index, deltaToPickup);
			}
        }

        /// <summary>
        /// Adds the pickup's full Amount (for example 1 from a fresh SpawnPickup, or more after a
        /// swap drop) to the held grenade stock, then frees the slot.
        /// </summary>
        private void CollectAdditionalHeldGrenades(int index)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            Pickup pickup = _pickups.Contents[index];
            officer.Weapons.PickupAmmo(eWeaponType.IMC_HeldGrenade, pickup.Amount);
            DeallocatePickup(index);
            GlobalAccess.TheEventLogger.LogPickup(LocalizationHelper.GetStringBuilder(
                eTextTag.PickedUpHeldGrenadeAmmo));
            _interactEventArgs.SetupFromNull(eInteractEventType.PickupAmmo);
            InteractEvents.Post(this, _interactEventArgs);
        }

        private void CollectAdditionalHeldLandMines(int index)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            Pickup pickup = _pickups.Contents[index];
            officer.Weapons.PickupAmmo(eWeaponType.IMC_HeldLandMine, pickup.Amount);
            DeallocatePickup(index);
            GlobalAccess.TheEventLogger.LogPickup(LocalizationHelper.GetStringBuilder(
                eTextTag.PickedUpHeldLandMineAmmo));
            _interactEventArgs.SetupFromNull(eInteractEventType.PickupAmmo);
            InteractEvents.Post(this, _interactEventArgs);
        }

        /// <summary>
        /// Reads the closest pickup's type and amount and hands that weapon to the officer. It does
        /// not free or change the slot; the caller reuses it afterward to drop the old weapon.
        /// </summary>
        private void CollectPrimaryWeapon()
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            Pickup pickup = _pickups.Contents[_closestWeaponPickupIndex];
            eWeaponType weaponType = GetWeaponType(pickup.PickupType);
            int amount = pickup.Amount;
            officer.Weapons.PickupPrimary(officer, weaponType, amount);
            _interactEventArgs.SetupFromNull(eInteractEventType.PickupWeapon);
            InteractEvents.Post(this, _interactEventArgs);
        }

        private void CollectSecondaryWeapon()
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            Pickup pickup = _pickups.Contents[_closestWeaponPickupIndex];
            eWeaponType weaponType = GetWeaponType(pickup.PickupType);
            int amount = pickup.Amount;
            officer.Weapons.PickupSecondary(officer, weaponType, amount);
            _interactEventArgs.SetupFromNull(eInteractEventType.PickupWeapon);
            InteractEvents.Post(this, _interactEventArgs);
        }

        /// <summary>
        /// Refreshes the officer's proximity flag and the HUD prompt from the current
        /// _closestWeaponPickupIndex. The index argument does not affect the result.
        /// </summary>
        private void UpdateClosestWeapon(int index)
        {
            UpdateOfficer();
            UpdateHud();
        }

        private void UpdateOfficer()
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            officer.IsCloseToWeaponPickup = _closestWeaponPickupIndex != -1;
        }

        /// <summary>
        /// Clears and refills the shared HUD StringBuilders in place. The ammo line reads "(Empty)"
        /// when Amount is 0, "(3)" for a secondary holding 3, and "(30 Ammo)" for a primary holding
        /// 30. With no candidate, both strings are emptied so the prompt disappears.
        /// </summary>
        private void UpdateHud()
        {
            if (_closestWeaponPickupIndex != -1)
            {
                Pickup closest = _pickups.Contents[_closestWeaponPickupIndex];
                // The prompt floats 0.35 units above the pickup's collision sphere centre.
                HudManager.WeaponSwapPromptPosition =
                    closest.CollisionSphere.Position + WEAPON_SWAP_PROMT_WORLD_OFFSET;
                HudManager.WeaponSwapPrompt.Length = 0;
                HudManager.WeaponSwapPrompt.Append(GetWeaponSwapPrompt(closest.PickupType));

                HudManager.WeaponSwapAmmoPrompt.Length = 0;

                if (0 == closest.Amount)
                {
                    HudManager.WeaponSwapAmmoPrompt.Append("(Empty)");
                }
                else if (closest.IsSecondaryWeaponType())
                {
                    HudManager.WeaponSwapAmmoPrompt.Append("(");
                    HudManager.WeaponSwapAmmoPrompt.AppendNumber(closest.Amount);
                    HudManager.WeaponSwapAmmoPrompt.Append(")");
                }
                else
                {
                    HudManager.WeaponSwapAmmoPrompt.Append("(");
                    HudManager.WeaponSwapAmmoPrompt.AppendNumber(closest.Amount);
                    HudManager.WeaponSwapAmmoPrompt.Append(" Ammo)");
                }
            }
            else
            {
                HudManager.WeaponSwapPrompt.Length = 0;
                HudManager.WeaponSwapAmmoPrompt.Length = 0;
            }
        }

        /// <summary>
        /// A swap needs a candidate this frame, the officer's proximity flag, and a fresh press of
        /// the collect input, so holding the button does not swap every frame. The pickup type
        /// decides whether the secondary or the primary slot is exchanged.
        /// </summary>
        private void CheckForSwapToClosestWeapon()
        {
            if (-1 == _closestWeaponPickupIndex)
            {
                return;
            }
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            if (officer.IsCloseToWeaponPickup &&
                GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunCollectWeapon))
            {
                Pickup closest = _pickups.Contents[_closestWeaponPickupIndex];
                if (closest.IsSecondaryWeaponType())
                {
                    DropSecondaryWeaponAndPickupSecondaryWeapon(_closestWeaponPickupIndex);
                }
                else
                {
                    DropPrimaryWeaponAndPickupPrimaryWeapon(_closestWeaponPickupIndex);
                }
            }
        }

        /// <summary>
        /// When the active weapon is the plasma pistol, the weapon stored at the officer's side is
        /// the one given up instead. Its ammo is read before CollectPrimaryWeapon changes the
        /// loadout. Collection has to happen before ReuseWeaponPickup, because ReuseWeaponPickup
        /// overwrites the same slot's type and amount with the dropped weapon.
        /// </summary>
        private void DropPrimaryWeaponAndPickupPrimaryWeapon(int index)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            IWeaponInterface currentlyEquipped = officer.Weapons.Active;
            if (currentlyEquipped.WeaponType == eWeaponType.IMC_PlasmaPistol)
            {
                currentlyEquipped = officer.Weapons.StoredAtSide;
            }
            // A non-gun weapon is dropped with 0 ammo, which the HUD later shows as "(Empty)".
            int amountToDrop = 0;
            if (currentlyEquipped.IsAGun)
            {
                amountToDrop = currentlyEquipped.TotalAmmo;
            }
            CollectPrimaryWeapon();
            ReuseWeaponPickup(index, GetPickupType(currentlyEquipped.WeaponType), amountToDrop);
        }

        /// <summary>
        /// Swaps only when the current secondary is held grenades or held land mines; with any
        /// other secondary the method returns and nothing is collected. If the old stock is 0, the
        /// slot is freed rather than left on the ground as an empty secondary.
        /// </summary>
        private void DropSecondaryWeaponAndPickupSecondaryWeapon(int index)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            IWeaponInterface currentlyEquipped = officer.Weapons.Secondary;
            int amountToDrop = 0;
            if (currentlyEquipped.WeaponType == eWeaponType.IMC_HeldGrenade)
            {
                amountToDrop = currentlyEquipped.TotalAmmo;
            }
            else if (currentlyEquipped.WeaponType == eWeaponType.IMC_HeldLandMine)
            {
                amountToDrop = currentlyEquipped.TotalAmmo;
            }
            else
            {
                return;
            }
            CollectSecondaryWeapon();
            if (amountToDrop > 0)
            {
                ReuseWeaponPickup(index, GetPickupType(currentlyEquipped.WeaponType), amountToDrop);
            }
            else
            {
                DeallocatePickup(index);
            }
        }

        /// <summary>
        /// Turns the collected pickup into the dropped weapon in place. It keeps the pickup's X and
        /// Z but sets Y to the officer's height plus 0.4. For example, an officer at Y 2.0 drops
        /// the weapon at Y 2.4. Amount is assigned after DropFromPlayer so the dropped ammo count
        /// is what remains.
        /// </summary>
        private void ReuseWeaponPickup(int index, ePickupType pickupType, int amountToDrop)
        {
            Pickup pickup = _pickups.Contents[index];
            Vector3 newPosition = pickup.CollisionSphere.Position;
            newPosition.Y = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position.Y + DROP_VERTICAL_OFFSET;
            pickup.DropFromPlayer(pickupType, ref _casings.Contents[index],
                _lights, index, newPosition);
            pickup.Amount = amountToDrop;
        }

        /// <summary>
        /// Maps a pickup type to the weapon it grants. Ammo and any unlisted type fall back to the
        /// assault rifle.
        /// </summary>
        private static eWeaponType GetWeaponType(ePickupType pickupType)
        {
            eWeaponType type = eWeaponType.IMC_AssaultRifle;
            switch (pickupType)
            {
                case ePickupType.HeldGrenades:
                    type = eWeaponType.IMC_HeldGrenade;
                    break;
                case ePickupType.HeldLandMines:
                    type = eWeaponType.IMC_HeldLandMine;
                    break;
                case ePickupType.WeaponAssaultRifle:
                    type = eWeaponType.IMC_AssaultRifle;
                    break;
                case ePickupType.WeaponGrenadeLauncher:
                    type = eWeaponType.IMC_GrenadeLauncher;
                    break;
                case ePickupType.WeaponPlasmaRifle:
                    type = eWeaponType.IMC_PlasmaRifle;
                    break;
                case ePickupType.WeaponRocketLauncher:
                    type = eWeaponType.IMC_RocketLauncher;
                    break;
                case ePickupType.WeaponShotgun:
                    type = eWeaponType.IMC_Shotgun;
                    break;
                case ePickupType.WeaponSniperRifle:
                    type = eWeaponType.IMC_SniperRifle;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Maps a weapon back to the pickup that represents it on the ground. Unlisted weapons,
        /// such as the plasma pistol, become an assault rifle pickup.
        /// </summary>
        private static ePickupType GetPickupType(eWeaponType weaponType)
        {
            ePickupType type = ePickupType.WeaponAssaultRifle;
            switch (weaponType)
            {
                case eWeaponType.IMC_HeldGrenade:
                    type = ePickupType.HeldGrenades;
                    break;
                case eWeaponType.IMC_HeldLandMine:
                    type = ePickupType.HeldLandMines;
                    break;
                case eWeaponType.IMC_AssaultRifle:
                    type = ePickupType.WeaponAssaultRifle;
                    break;
                case eWeaponType.IMC_GrenadeLauncher:
                    type = ePickupType.WeaponGrenadeLauncher;
                    break;
                case eWeaponType.IMC_PlasmaRifle:
                    type = ePickupType.WeaponPlasmaRifle;
                    break;
                case eWeaponType.IMC_RocketLauncher:
                    type = ePickupType.WeaponRocketLauncher;
                    break;
                case eWeaponType.IMC_Shotgun:
                    type = ePickupType.WeaponShotgun;
                    break;
                case eWeaponType.IMC_SniperRifle:
                    type = ePickupType.WeaponSniperRifle;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Picks from five weapons with one case for each result 0 through 4; the rocket launcher
        /// is not among them. Any other result keeps the assault rifle default.
        /// </summary>
        private static ePickupType GetRandomWeapon()
        {
            ePickupType type = ePickupType.WeaponAssaultRifle;
            int selection = MoreMathHelper.GetRandomInteger(5);
            switch (selection)
            {
                case 0:
                    type = ePickupType.WeaponAssaultRifle;
                    break;
                case 1:
                    type = ePickupType.WeaponGrenadeLauncher;
                    break;
                case 2:
                    type = ePickupType.WeaponPlasmaRifle;
                    break;
                case 3:
                    type = ePickupType.WeaponShotgun;
                    break;
                case 4:
                    type = ePickupType.WeaponSniperRifle;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Returns the localized take prompt for a pickup type. Unlisted types show the assault
        /// rifle prompt.
        /// </summary>
        private static StringBuilder GetWeaponSwapPrompt(ePickupType pickupType)
        {
            switch (pickupType)
            {
                case ePickupType.HeldGrenades:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeHeldGrenadePrompt);
                case ePickupType.HeldLandMines:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeHeldLandMinePrompt);
                case ePickupType.WeaponAssaultRifle:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeAssaultRiflePrompt);
                case ePickupType.WeaponGrenadeLauncher:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeGrenadeLauncherPrompt);
                case ePickupType.WeaponPlasmaRifle:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakePlasmaRiflePrompt);
                case ePickupType.WeaponRocketLauncher:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeRocketLauncherPrompt);
                case ePickupType.WeaponShotgun:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeShotgunPrompt);
                case ePickupType.WeaponSniperRifle:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeSniperRiflePrompt);
                default:
                    return LocalizationHelper.GetStringBuilder(eTextTag.TakeAssaultRiflePrompt);
            }
        }

        /// <summary>
        /// Order matters here. The pool, lights and drop tables must exist before the event
        /// subscriptions go live, because any health, interact or cinematic event can spawn pickups
        /// straight away.
        /// </summary>
        public void Initialize()
        {
            ConstructPickups();
            _singleWeaponModel.PopulateWithNewObjects();
            _lights.ConstuctArray(MAXIMUM_SIMULTANEOUS_PICKUPS);
            ConstructTables();
            HealthEvents.Handlers += OnHealthEvents;
            InteractEvents.Handlers += OnInteractEvents;
            CinematicEvents.Handlers += OnCinematicEvents;
            GlobalAccess.TheVisualEffectsManager.Register(_lights);
        }

        /// <summary>
        /// Order within the frame: collect and find the closest candidate, copy pickup positions to
        /// casings and lights, advance the casing scroll, act on the swap input using the candidate
        /// just found, then advance the spin and bob used by DrawModels.
        /// </summary>
        public void Update(float timeElapsed)
        {
            IterateThroughAll();
            UpdatePickups(timeElapsed);
            _textureOffset += TEXTURE_OFFSET_PER_SECOND * timeElapsed;
            CheckForSwapToClosestWeapon();
            // At -180 degrees per second the yaw changes by -π radians each second. WrapAngle
            // keeps it within [-π, π] so the float does not grow without limit.
            _weaponYaw += MathHelper.ToRadians(WEAPON_ROTATION_SPEED) * timeElapsed;
            _weaponYaw = MathHelper.WrapAngle(_weaponYaw);
            _weaponAltitudePulser.Update(timeElapsed);
        }

        /// <summary>
        /// Both restart and respawn clear every pickup from the world.
        /// </summary>
        public void OnPlayerRestart()
        {
            RecycleAllPickups();
        }

        public void OnPlayerRespawn()
        {
            RecycleAllPickups();
        }

        /// <summary>
        /// Sets the shared weapon instance's spin, then for each slot whose model is not the casing
        /// and whose casing position is within scene range it adds that position plus the bob
        /// height. It then draws the instance and subtracts the same offset so the next slot starts
        /// from the spin-only transform.
        /// </summary>
        public void DrawModels()
        {
            _singleWeaponModel.Contents[0].WorldTransform =
                WEAPON_LOCAL_TRANSFORM * Matrix.CreateRotationY(_weaponYaw);
            for (int i = 0; i < MAXIMUM_SIMULTANEOUS_PICKUPS; ++i)
            {
                Pickup pickup = _pickups.Contents[i];
                if ((eModelType.PickupCasing01 != pickup.ModelType) &&
                    Scene.IsWithinRange(_casings.Contents[i].WorldTransform.Translation))
                {
                    Vector3 offset = _casings.Contents[i].WorldTransform.Translation;
                    offset.Y += _weaponAltitudePulser.Value;
                    _singleWeaponModel.Contents[0].WorldTransform.Translation += offset;
                    GlobalAccess.TheInstancingHelper.DrawModels(pickup.ModelType, _singleWeaponModel);
                    _singleWeaponModel.Contents[0].WorldTransform.Translation -= offset;
                }
            }
        }

        /// <summary>
        /// Submits all pool casings with the accumulated texture scroll. After 10 seconds the
        /// offset is (3, 0), and it is not wrapped.
        /// </summary>
        public void QueueAdditiveModelInstances()
        {
            GlobalAccess.TheInstancingHelper.DrawModels(eModelType.PickupCasing01, _casings, _textureOffset);
        }

        /// <summary>
        /// Fills the pool, marks every slot 0 to 31 free in ascending order, and registers each
        /// collision sphere with the physics space before parking it outside the world so it starts
        /// inactive.
        /// </summary>
        private void ConstructPickups()
        {
            _pickups.PopulateWithNewObjects();
            for (int i = 0; i < MAXIMUM_SIMULTANEOUS_PICKUPS; ++i)
            {
                _availablePickupIndices.Add(i);
                GlobalAccess.ThePhysicsSpace.Add(_pickups.Contents[i].CollisionSphere);
                GlobalAccess.ThePhysicsSpace.PlacePickupOutsideWorld(_pickups.Contents[i].CollisionSphere, i);
            }
            _casings.Count = MAXIMUM_SIMULTANEOUS_PICKUPS;
        }

        private void ConstructTables()
        {
            _urchinAmounts.Initialize(SettingsSingleton.Instance.Pickups.UrchinAmounts);
            _urchinTypes.Initialize(SettingsSingleton.Instance.Pickups.UrchinTypes);
            _alphaUrchinAmounts.Initialize(SettingsSingleton.Instance.Pickups.AlphaUrchinAmounts);
            _alphaUrchinTypes.Initialize(SettingsSingleton.Instance.Pickups.AlphaUrchinTypes);
            _echinodAmounts.Initialize(SettingsSingleton.Instance.Pickups.EchinodAmounts);
            _echinodTypes.Initialize(SettingsSingleton.Instance.Pickups.EchinodTypes);
            _alphaEchinodAmounts.Initialize(SettingsSingleton.Instance.Pickups.AlphaEchinodAmounts);
            _alphaEchinodTypes.Initialize(SettingsSingleton.Instance.Pickups.AlphaEchinodTypes);
            _destroyedNestAmounts.Initialize(SettingsSingleton.Instance.Pickups.DestroyedNestAmounts);
            _destroyedNestTypes.Initialize(SettingsSingleton.Instance.Pickups.DestroyedNestTypes);
        }

        /// <summary>
        /// Each of the four enemy death kinds drops from its own table at the death position. Other
        /// health events are ignored.
        /// </summary>
        private void OnHealthEvents(Object sender,
            HealthEventArgs healthEventArgs)
        {
            switch (healthEventArgs.Type)
            {
                case eHealthEventType.MacropusUrchinDeath:
                    SpawnUrchinPickups(healthEventArgs.Position);
                    break;
                case eHealthEventType.MacropusAlphaUrchinDeath:
                    SpawnAlphaUrchinPickups(healthEventArgs.Position);
                    break;
                case eHealthEventType.MacropusEchinodDeath:
                    SpawnEchinodPickups(healthEventArgs.Position);
                    break;
                case eHealthEventType.MacropusAlphaEchinodDeath:
                    SpawnAlphaEchinodPickups(healthEventArgs.Position);
                    break;
            }
        }

        /// <summary>
        /// A completed search drops the searchable's configured item at the searchable's position.
        /// </summary>
        private void OnInteractEvents(Object sender,
            InteractEventArgs intereactEventArgs)
        {
            switch (intereactEventArgs.EventType)
            {
                case eInteractEventType.SearchCompleted:
                    SpawnDroppedItem(intereactEventArgs.Searchable.DropType,
                        intereactEventArgs.Searchable.Position);
                    break;
            }
        }

        /// <summary>
        /// Destroyed nest drops need an exact Mob sender (a subclass fails the GetType check) that
        /// has a nest. A cutscene that stops with a drop type other than None spawns that item at
        /// the event position.
        /// </summary>
        private void OnCinematicEvents(Object sender,
            CinematicEventArgs cinematicEventArgs)
        {
            switch (cinematicEventArgs.EventType)
            {
                case eCinematicEventType.AlphaUrchinPreDeath:
                    if (sender.GetType() == typeof(Mob))
                    {
                        Mob mob = (Mob)sender;
                        if (mob.HasNest)
                        {
                            SpawnDestroyedNestPickups(cinematicEventArgs.Position);
                        }
                    }
                    break;
                case eCinematicEventType.StopCutscene:
                    if (eDropType.None != cinematicEventArgs.DropType)
                    {
                        SpawnDroppedItem(cinematicEventArgs.DropType, cinematicEventArgs.Position);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the first free slot and moves it to the end of the in-use list. When the pool is
        /// full, the oldest in-use slot is reclaimed first, so a new drop replaces the oldest
        /// pickup instead of failing.
        /// </summary>
        private int AllocatePickup()
        {
            EnsureAvailablePickupExists();
            int index = _availablePickupIndices[0];
            _inUsePickupIndices.Add(index);
            _availablePickupIndices.Remove(index);
            return index;
        }

        /// <summary>
        /// The Contains check turns a second release of the same slot into no action, which keeps
        /// an index out of the free list twice.
        /// </summary>
        private void DeallocatePickup(int index)
        {
            if (_inUsePickupIndices.Contains(index))
            {
                Recycle(index);
            }
        }

        /// <summary>
        /// The reclaimed slot moves between the lists without Recycle, so its pickup is not told to
        /// Die. The caller's Spawn takes it over directly.
        /// </summary>
        private void EnsureAvailablePickupExists()
        {
            if (_availablePickupIndices.Count <= 0)
            {
                int index = _inUsePickupIndices[0];
                _inUsePickupIndices.RemoveAt(0);
                _availablePickupIndices.Add(index);
            }
        }

        /// <summary>
        /// Resets the candidate search, then for every slot checks whether a live pickup is in
        /// reach. Ammo is collected at once, held explosives go through their collect-or-candidate
        /// rule, and every other type competes as the nearest swap candidate. UpdateClosestWeapon
        /// runs on every iteration, so the officer flag and HUD end the frame matching the result
        /// of the full scan.
        /// </summary>
        private void IterateThroughAll()
        {
            _distanceToClosestWeaponPickupSquared = float.MaxValue;
            _closestWeaponPickupIndex = -1;
            for (int i = 0; i < MAXIMUM_SIMULTANEOUS_PICKUPS; ++i)
            {
                Pickup pickup = _pickups.Contents[i];
                if (pickup.IsAlive())
                {
                    Vector3 deltaToPickup = DeltaFromOfficerToPickup(pickup);
                    if (IsWithinReach(deltaToPickup))
                    {
                        switch(pickup.PickupType)
                        {
                            case ePickupType.Ammo:
                                CollectAmmo(i);
                                break;
                            case ePickupType.HeldGrenades:
                                CheckForCollectingGrenades(i, deltaToPickup);
                                break;
                            case ePickupType.HeldLandMines:
                                CheckForCollectingLandMines(i, deltaToPickup);
                                break;
                            default:
                                UpdateDistanceToClosestSwapablePickup(i, deltaToPickup);
                                break;
                        }
                    }
                }
                UpdateClosestWeapon(i);
            }
        }

        /// <summary>
        /// Compares the full 3D squared distance, including height, so a pickup straight ahead
        /// beats one the same horizontal distance away but higher up. Ties keep the lower slot
        /// index.
        /// </summary>
        private void UpdateDistanceToClosestSwapablePickup(int index, Vector3 deltaToPickup)
        {
            float distanceSquared = deltaToPickup.LengthSquared();
            if (distanceSquared < _distanceToClosestWeaponPickupSquared)
            {
                _distanceToClosestWeaponPickupSquared = distanceSquared;
                _closestWeaponPickupIndex = index;
            }
        }

        /// <summary>
        /// Only in-use slots are visited, and this loop must not free slots while it iterates the
        /// list. A pickup in water has its casing and light placed on the wave surface lifted by
        /// the sphere radius so it appears to float, while the collision sphere keeps its own
        /// position.
        /// </summary>
        private void UpdatePickups(float timeElapsed)
        {
            foreach (int index in _inUsePickupIndices)
            {
                Pickup pickup = _pickups.Contents[index];
                Vector3 position = pickup.CollisionSphere.Position;
                if (GlobalAccess.IsInWater(position))
                {
                    position.Y = WaterRenderer.Instance.GetWaveHeight(position) +
                        pickup.CollisionSphere.Radius;
                }
                _casings.Contents[index].Position = position;
                _lights.SetPosition(index, position);
                pickup.LightPower.Update(timeElapsed);
                _lights.SetPower(index, pickup.LightPower.Value);
            }
        }

        private static Vector3 DeltaFromOfficerToPickup(Pickup pickup)
        {
            return pickup.CollisionSphere.Position -
                GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position;
        }

        /// <summary>
        /// Only the upward gap is limited, to 5 units; a pickup any distance below the officer
        /// passes that test. The horizontal check ignores Y. For example, delta (1, 3, 1) gives 2 ≤
        /// 2.25 and is in reach, while (1.2, 0, 1) gives 2.44 and is not.
        /// </summary>
        private static bool IsWithinReach(Vector3 deltaToPickup)
        {
            if (deltaToPickup.Y <= CLOSE_VERTICAL_PROXIMITY_THRESHOLD)
            {
                Vector3 planar = deltaToPickup;
                planar.Y = 0f;
                float lengthSquared = planar.LengthSquared();
                return lengthSquared <= CLOSE_2D_PROXIMITY_THRESHOLD_SQUARED;
            }
            return false;
        }

        /// <summary>
        /// Tells the pickup to Die, passing its casing and light slot, then moves the index from
        /// the in-use list to the end of the free list.
        /// </summary>
        private void Recycle(int index)
        {
            _pickups.Contents[index].Die(ref _casings.Contents[index], _lights, index);
            _inUsePickupIndices.Remove(index);
            _availablePickupIndices.Add(index);
        }

        /// <summary>
        /// Always recycles the front entry; each Recycle removes it from the list, so the loop ends
        /// when the list is empty.
        /// </summary>
        private void RecycleAllPickups()
        {
            while (_inUsePickupIndices.Count > 0)
            {
                int index = _inUsePickupIndices[0];
                Recycle(index);
            }
        }
    }
}
