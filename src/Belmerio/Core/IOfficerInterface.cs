/*
 * Contract for an officer, extending the base entity contract with yaw, camera yaw, a world
 * matrix, weapons, an action queue and a score. Update, UpdateAnimation and UpdateAiming each take
 * elapsed time. A group of bool queries reports the aiming, reloading and sprinting states.
 */
namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;

    public interface IOfficerInterface : IBaseEntityInterface
    {
        float Yaw { get; set; }
        float CameraYaw { get; set; }

        Matrix WorldMatrix { get; }

        eSpeaker Speaker { get; set; }

        IOfficerWeaponsInterface Weapons { get; }
        /// <summary>
        /// Holds values of the same eOfficerActionType that PerformAction takes, through Add and
        /// Contains.
        /// </summary>
        IOfficerActionQueueInterface ActionQueue { get; }

        Vector3 CurrentVelocity { get; }

        float LocomotionSpeed { get; }

        IBaseEntityInterface TargetedBaseEntity { get; }

        /// <summary>
        /// The score's ResetMultiplier is documented as running when the player takes damage.
        /// </summary>
        IScoreInterface Score { get; }

        bool ControlsAreEnabled { get; set; }
        bool IsCloseToWeaponPickup { get; set; }

        void Update(float timeElapsed);
        void UpdateAnimation(float timeElapsed);
        void UpdateAiming(float timeElapsed);

        Vector3 GetRightHandPosition();

        /// <summary>
        /// Takes an offset Vector3 and returns a position, unlike GetRightHandPosition, which takes
        /// no input.
        /// </summary>
        Vector3 GetWeaponParentPosition(Vector3 offset);

        bool IsAiming();
        bool IsHoldingAim();
        bool IsAimingBlindly();
        bool IsReloading();
        bool IsSprinting();

        void UseAsCameraTarget(ICameraInterface camera);

        void StoreCameraData();

        void OnReload();

        /// <summary>
        /// Takes the same eOfficerActionType that ActionQueue.Add and Contains use.
        /// </summary>
        void PerformAction(eOfficerActionType actionType);

        void OnOutOfAmmo();
    }
}
