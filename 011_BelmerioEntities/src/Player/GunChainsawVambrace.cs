namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A melee primary worn on the forearm. It needs no ammo; while the trigger is held it cuts
    /// the hostile in reach in front of the officer at damagePerSecond.
    /// </summary>
    public class GunChainsawVambrace : GunBase
    {
        public const float REACH = 1.5f;
        const float CUT_INTERVAL = 0.1f;

        static ChainsawVambraceSettings Settings { get { return SettingsSingleton.Instance.Weapon.chainsawVambrace; } }

        public override bool IsAGun { get { return false; } }
        public override eWeaponType WeaponType { get { return eWeaponType.IMC_ChainsawVambrace; } }
        public override float RandomYawRange { get { return 0; } }
        public override float RandomPitchRange { get { return 0; } }
        public override int ClipSize { get { return 0; } }
        public override int MaximumAmmo { get { return 0; } }
        public override int StartingAmmo { get { return 0; } }
        public override float FireInterval { get { return CUT_INTERVAL; } }

        protected override eModelType ModelType { get { return eModelType.ChainsawVambrace01; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.ChainsawVambraceMelee; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.ChainsawVambraceSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.ChainsawVambraceAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.ChainsawVambraceLower; } }

        public override void Use()
        {
            if (!ReadyToUse)
                return;
            _timeUntilReady = FireInterval;
            _timeSinceFired = 0;
            Fire(_owner.GetRightHandPosition(), GetAimDirection());
        }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            var target = OfficerCombat.FindMeleeTarget((Officer)_owner, REACH);
            if (target == null)
                return;
            target.OnHit(_owner, eDamageType.None, (int)(Settings.damagePerSecond * CUT_INTERVAL));
            PostEvent(FireEventType, target.GetBleedFromPosition(), direction);
        }
    }
}
