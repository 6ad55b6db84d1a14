namespace Belmerio.Entities
{
    using System.Collections.Generic;
    using Belmerio.Core;

    /// <summary>
    /// The weapons an officer owns, one of each type, and the four slots they are carried in: the
    /// active weapon in the hands, a primary on the back, the sidearm at the side and a secondary
    /// (grenades or land mines). Swapping exchanges the active weapon with the one on the back or
    /// at the side, so while the sidearm is out the primary sits at the side.
    /// </summary>
    public class OfficerWeapons : IOfficerWeaponsInterface
    {
        readonly Dictionary<eWeaponType, IWeaponInterface> _weapons = new Dictionary<eWeaponType, IWeaponInterface>();
        readonly Dictionary<eWeaponType, int> _savedTotalAmmo = new Dictionary<eWeaponType, int>();
        readonly Dictionary<eWeaponType, int> _savedAmmoInClip = new Dictionary<eWeaponType, int>();
        readonly eWeaponType[] _savedSlots = new eWeaponType[4];

        public OfficerWeapons()
        {
            Add(new GunAssaultRifle());
            Add(new GunGrenadeLauncher());
            Add(new WeaponHeldGrenade());
            Add(new WeaponHeldLandMine());
            Add(new GunPlasmaPistol());
            Add(new GunPlasmaRifle());
            Add(new GunRocketLauncher());
            Add(new GunShotgun());
            Add(new GunSniperRifle());
        }

        public IWeaponInterface Active { get; private set; }
        public IWeaponInterface StoredOnBack { get; private set; }
        public IWeaponInterface StoredAtSide { get; private set; }
        public IWeaponInterface Secondary { get; private set; }

        public void Setup(IOfficerInterface owner)
        {
            foreach (var weapon in _weapons.Values)
                weapon.Setup(owner);
            EquipStartingLoadout();
            OnSaveBeaconPlaced();
        }

        /// <summary>
        /// Assault rifle in the hands, shotgun on the back, plasma pistol at the side and hand
        /// grenades, each with its starting ammo.
        /// </summary>
        public void EquipStartingLoadout()
        {
            foreach (var weapon in _weapons.Values)
                SetAmmo(weapon, 0);

            Active = _weapons[eWeaponType.IMC_AssaultRifle];
            StoredOnBack = _weapons[eWeaponType.IMC_Shotgun];
            StoredAtSide = _weapons[eWeaponType.IMC_PlasmaPistol];
            Secondary = _weapons[eWeaponType.IMC_HeldGrenade];

            SetAmmo(Active, ((GunBase)Active).StartingAmmo);
            SetAmmo(StoredOnBack, ((GunBase)StoredOnBack).StartingAmmo);
            SetAmmo(StoredAtSide, ((GunBase)StoredAtSide).StartingAmmo);
            SetAmmo(Secondary, ((WeaponHeldBase)Secondary).StartingAmmo);
        }

        #region IOfficerWeaponsInterface

        /// <summary>
        /// The first carried gun, active one first, that still has room for ammo; None when every
        /// gun is full (the plasma pistol never takes ammo).
        /// </summary>
        public eWeaponType GetPickupType()
        {
            if (CanTakeAmmo(Active)) return Active.WeaponType;
            if (CanTakeAmmo(StoredOnBack)) return StoredOnBack.WeaponType;
            if (CanTakeAmmo(StoredAtSide)) return StoredAtSide.WeaponType;
            return eWeaponType.None;
        }

        public Dictionary<eWeaponType, IWeaponInterface> GetDictionary()
        {
            return _weapons;
        }

        public int RemainingAmmoInCurrentClip()
        {
            return ((GunBase)Active).RemainingAmmoInClip;
        }

        public int SpareAmmoInCurrentClip()
        {
            return Active.TotalAmmo - RemainingAmmoInCurrentClip();
        }

        public int TotalAmmoForCurrentWeapon()
        {
            return Active.TotalAmmo;
        }

        /// <summary>
        /// Adds up to the weapon's maximum; what does not fit is lost.
        /// </summary>
        public void PickupAmmo(eWeaponType weaponType, int amount)
        {
            var weapon = _weapons[weaponType];
            if (weapon is GunBase)
                ((GunBase)weapon).AddAmmo(amount);
            else
                ((WeaponHeldBase)weapon).AddAmmo(amount);
        }

        public void HandlePlasmaPistolResetCharge(bool isActive)
        {
            ((GunPlasmaPistol)_weapons[eWeaponType.IMC_PlasmaPistol]).ResetCharge();
        }

        /// <summary>
        /// The picked up gun replaces the primary in the hands, or the primary at the side while
        /// the sidearm is out; the caller has already dropped the replaced gun with its ammo. A
        /// gun of the same type carried in the other slot is the one that is taken, its ammo
        /// joined with the pickup's.
        /// </summary>
        public void PickupPrimary(IOfficerInterface officer, eWeaponType weaponType, int ammunition)
        {
            var picked = (GunBase)_weapons[weaponType];
            bool sidearmIsOut = Active.WeaponType == eWeaponType.IMC_PlasmaPistol;
            var replaced = sidearmIsOut ? StoredAtSide : Active;
            if (replaced == picked)
            {
                picked.AddAmmo(ammunition);
                return;
            }

            int ammo = ammunition;
            if (StoredOnBack == picked)
            {
                ammo += picked.TotalAmmo;
                StoredOnBack = replaced;
            }
            SetAmmo(replaced, 0);
            SetAmmo(picked, System.Math.Min(ammo, picked.MaximumAmmo));

            if (sidearmIsOut)
            {
                StoredAtSide = picked;
            }
            else
            {
                Active = picked;
                picked.OnSwapTo();
            }
        }

        /// <summary>
        /// The picked up grenades or mines become the secondary; the old secondary was dropped with
        /// its ammo, or was empty.
        /// </summary>
        public void PickupSecondary(IOfficerInterface officer, eWeaponType weaponType, int amount)
        {
            var picked = (WeaponHeldBase)_weapons[weaponType];
            if (Secondary != picked)
                Secondary.TotalAmmo = 0;
            Secondary = picked;
            picked.TotalAmmo = System.Math.Min(amount, picked.MaximumAmmo);
            picked.OnSwapTo();
        }

        #endregion

        #region Swapping, update, restart

        public void SwapActiveWithWeaponOnBack()
        {
            var previous = Active;
            Active = StoredOnBack;
            StoredOnBack = previous;
            OnActiveChanged(previous);
        }

        public void SwapActiveWithWeaponAtSide()
        {
            var previous = Active;
            Active = StoredAtSide;
            StoredAtSide = previous;
            OnActiveChanged(previous);
        }

        public void Update(bool canBeUsed, float timeElapsed)
        {
            Active.Update(canBeUsed, timeElapsed);
            Secondary.Update(canBeUsed, timeElapsed);
        }

        public void OnPlayerRestart()
        {
            foreach (var weapon in _weapons.Values)
                weapon.OnPlayerRestart();
            EquipStartingLoadout();
            OnSaveBeaconPlaced();
        }

        /// <summary>
        /// Back to the weapons and ammo carried when the save beacon was placed.
        /// </summary>
        public void OnPlayerRespawn()
        {
            foreach (var pair in _weapons)
            {
                pair.Value.OnPlayerRespawn();
                pair.Value.TotalAmmo = _savedTotalAmmo[pair.Key];
                if (pair.Value is GunBase)
                    ((GunBase)pair.Value).RemainingAmmoInClip = _savedAmmoInClip[pair.Key];
            }
            Active = _weapons[_savedSlots[0]];
            StoredOnBack = _weapons[_savedSlots[1]];
            StoredAtSide = _weapons[_savedSlots[2]];
            Secondary = _weapons[_savedSlots[3]];
        }

        public void OnSaveBeaconPlaced()
        {
            foreach (var pair in _weapons)
            {
                pair.Value.OnSaveBeaconPlaced();
                _savedTotalAmmo[pair.Key] = pair.Value.TotalAmmo;
                _savedAmmoInClip[pair.Key] = pair.Value is GunBase ? ((GunBase)pair.Value).RemainingAmmoInClip : 0;
            }
            _savedSlots[0] = Active.WeaponType;
            _savedSlots[1] = StoredOnBack.WeaponType;
            _savedSlots[2] = StoredAtSide.WeaponType;
            _savedSlots[3] = Secondary.WeaponType;
        }

        #endregion

        void Add(IWeaponInterface weapon)
        {
            _weapons.Add(weapon.WeaponType, weapon);
        }

        void OnActiveChanged(IWeaponInterface previous)
        {
            ((GunBase)previous).CancelReload();
            if (previous.WeaponType == eWeaponType.IMC_PlasmaPistol)
                HandlePlasmaPistolResetCharge(false);
            ((GunBase)Active).OnSwapTo();
        }

        static bool CanTakeAmmo(IWeaponInterface weapon)
        {
            return weapon.IsAGun && weapon.TotalAmmo < ((GunBase)weapon).MaximumAmmo;
        }

        static void SetAmmo(IWeaponInterface weapon, int totalAmmo)
        {
            if (weapon is GunBase)
                ((GunBase)weapon).SetAmmo(totalAmmo);
            else
                weapon.TotalAmmo = totalAmmo;
        }
    }
}
