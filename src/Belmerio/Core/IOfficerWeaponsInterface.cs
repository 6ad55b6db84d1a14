namespace Belmerio.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// The officer's weapons: one active, one on the back, one at the side, plus a secondary.
    /// </summary>
    public interface IOfficerWeaponsInterface
    {
        IWeaponInterface Active { get; }
        IWeaponInterface StoredOnBack { get; }
        IWeaponInterface StoredAtSide { get; }

        IWeaponInterface Secondary { get; }

        /// <summary>
        /// The type of weapon that would be picked up.
        /// </summary>
        eWeaponType GetPickupType();

        Dictionary<eWeaponType, IWeaponInterface> GetDictionary();

        /// <summary>
        /// Ammo left in the current clip, apart from the spare ammo below.
        /// </summary>
        int RemainingAmmoInCurrentClip();

        int SpareAmmoInCurrentClip();

        /// <summary>
        /// Total ammo for the current weapon across the clip and spare ammo.
        /// </summary>
        int TotalAmmoForCurrentWeapon();

        /// <summary>
        /// Allows one weapon to give ammo to another, i.e., 
        /// picking up a weapon for which you have ammo and 
        /// who's similar weapon you possess.
        /// </summary>
        void PickupAmmo(eWeaponType weaponType, int amount);

        /// <summary>
        /// isActive says whether the plasma pistol is the active weapon when its charge is reset.
        /// </summary>
        void HandlePlasmaPistolResetCharge(bool isActive);

        /// <summary>
        /// Primary pickups take an ammunition count; secondary pickups take an amount.
        /// </summary>
        void PickupPrimary(IOfficerInterface officer, eWeaponType weaponType, int ammunition);

        void PickupSecondary(IOfficerInterface officer, eWeaponType weaponType, int amount);
    }
}
