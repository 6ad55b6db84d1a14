namespace Belmerio.Core
{
    /// <summary>
    /// so that light weight weapons (currently loadouts) can have access to these common
    /// methods and properties so they don't have to cast to Weapon and can live in the
    /// Core assembly
    /// </summary>
    public interface IWeaponInterface
    {
        /// <summary>
        /// Type-specific behavior can switch on this value, so the interface never has to be cast
        /// to the concrete weapon class.
        /// </summary>
        eWeaponType WeaponType { get; }
        bool IsAGun { get; }
        float RandomYawRange { get; }
        float RandomPitchRange { get; }
        bool ReadyToUse { get; }
        
        // reverses the normal flow of reference passing
        // this allows the rendertargets to be modified in one place
        IHudWeaponInterface HudElement { set; }
        float AimedFieldOfView { get; }
        Microsoft.Xna.Framework.Vector3 ActiveOffset { get; }
        Microsoft.Xna.Framework.Vector3 HolsteredOffset { get; }
        int TotalAmmo { get;  set; }
        void Setup(IOfficerInterface owner);
        void OnPlayerRestart();
        void OnPlayerRespawn();
        void OnSaveBeaconPlaced();
        /// <summary>
        /// canBeUsed lets the owner block use for a frame while timers still advance by
        /// timeElapsed.
        /// </summary>
        void Update(bool canBeUsed, float timeElapsed);
        bool WasTriggered();
        void Use();
        void DrawImages(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Microsoft.Xna.Framework.Color color, bool ammoCounterIsVisible);
        void DrawText(float opacity);
        /// <summary>
        /// The matrix goes by ref to avoid copying a large struct each frame; the implementation
        /// may still change the caller's value.
        /// </summary>
        void DrawModel(ref Microsoft.Xna.Framework.Matrix worldMatrix);
        void QueueAlphaBlendedModelInstances(ref Microsoft.Xna.Framework.Matrix worldMatrix);
        void QueueAdditiveModelInstances(ref Microsoft.Xna.Framework.Matrix worldMatrix);
    }
}
