/*
 * Keeps one spinning, pulsing save-beacon model and its light at the position stored in the game
 * save data. The constructor creates the light from that stored position, and Initialize creates
 * the model instance and subscribes to cinematic events; Update needs both and rebuilds the
 * transform and light each frame. A PlaceSaveBeacon cinematic event moves the beacon beside the
 * officer, notifies the entity manager and event log, and saves. OnPlayerRestart instead writes
 * fixed restart values into the save data.
 */
namespace Belmerio.Gameplay
{
    using Belmerio.Core;
    using Belmerio.Engine.Graphics;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;
    using System;

    /// <summary>
    /// Draws and updates the save beacon model.
    /// 
    /// Second pass implementation.
    /// </summary>
    public class SaveBeacon : ISaveBeaconInterface
    {
        /// <summary>
        /// When the game is restarted, this is the position (and the position that we return to on save).
        /// </summary>
        private readonly static Vector3 ON_GAME_RESTART_POSITION = new Vector3(482f, -2f, 135f);

        /// <summary>
        /// The beacon is placed behind these positional offsets.
        /// </summary>
        private static float OFFSET_DISTANCE = 0.5f;

        /// <summary>
        /// This is the officer's position reset on game restart.
        /// </summary>
        private readonly static Vector3 ON_GAME_RESTART_OFFICER_POSITION = ON_GAME_RESTART_POSITION + new Vector3(0f, 1f, -OFFSET_DISTANCE);

        /// <summary>
        /// This is the pitch value that is set after save.
        /// </summary>
        private static float PITCH = MathHelper.ToRadians(2.5f);

        /// <summary>
        /// This is the ideal for the demo.
        /// </summary>
        private readonly static float ON_GAME_RESTART_CAMERA_YAW = MathHelper.ToRadians(183f);

        /// <summary>
        /// Officer points away from the save location when it is spawned.
        /// </summary>
        private readonly static float ON_GAME_RESTART_OFFICER_YAW = MathHelper.ToRadians(-3f);

        /// <summary>
        /// Spin speed.
        /// </summary>
        private static float SPIN_SPEED = MathHelper.ToRadians(90f);

        /// <summary>
        /// The beacon light's radius.
        /// </summary>
        private static float RADIUS = 1.5f;

        /// <summary>
        /// Our yaw spin.
        /// </summary>
        private float _yawSpin;

        /// <summary>
        /// Our yaw.
        /// </summary>
        private float _yaw;

        /// <summary>
        /// Our light color and power.  Same as spike-jack.
        /// </summary>
        private readonly Vector4 LIGHT_COLOR_AND_POWER = new Vector4(3f, 1.35f, 0.3f, 1f);

        /// <summary>
        /// Our opaque instance.
        /// </summary>
        private readonly CountedArray<ModelInstance> _opaqueModelInstances = new CountedArray<ModelInstance>(1);

        /// <summary>
        /// Our light instance.
        /// </summary>
        private readonly CountedArray<LightInstance> _lightInstances = new CountedArray<LightInstance>(1);
        
        /// <summary>
        /// The light power.
        /// </summary>
        private readonly Pulser _lightPower = new Pulser(1f, 0.6f, 2f);

        /// <summary>
        /// Default save beacon constructor for game restart.
        /// </summary>
        public SaveBeacon()
        {
            // Reads SaveBeaconPosition from the save data, so that data must exist before the
            // beacon is built. Update rewrites this position every frame anyway.
            Vector4 positionAndRadius = new Vector4(GlobalAccess.TheGameSaveData.SaveBeaconPosition, RADIUS);
            // The light list is filled here, so QueueLights reports one light even before
            // Initialize.
            _lightInstances.PlaceAtEnd(new LightInstance(positionAndRadius, LIGHT_COLOR_AND_POWER, LightInstance.FULL_ALTITUDE_RANGE));
        }
        
        /// <summary>
        /// Restart after game restart.
        /// </summary>
        public void OnPlayerRestart()
        {
            // Only the save data changes; the beacon picks up the new position on its next Update.
            // The officer starts at (482, -1, 134.5), one unit up and half a unit back in Z from
            // the beacon.
            GlobalAccess.TheGameSaveData.SaveBeaconPosition = ON_GAME_RESTART_POSITION;
            GlobalAccess.TheGameSaveData.OfficerPosition = ON_GAME_RESTART_OFFICER_POSITION;
            GlobalAccess.TheGameSaveData.OfficerYaw = ON_GAME_RESTART_OFFICER_YAW;
            GlobalAccess.TheGameSaveData.CameraYaw = ON_GAME_RESTART_CAMERA_YAW;
        }
        
        /// <summary>
        /// Initialize model stuff.
        /// </summary>
        public void Initialize(Microsoft.Xna.Framework.Game game)
        {
            // Fills the single model slot that Update and DrawModelInstances use through
            // Contents[0].
            _opaqueModelInstances.PopulateWithNewObjects();

            CinematicEvents.Handlers += OnCinematicEvents;
        }

        /// <summary>
        /// Updates us.
        /// </summary>
        public void Update(float timeElapsed)
        {
            // Update.
            _yawSpin += SPIN_SPEED * timeElapsed;
            // The spin about the vertical axis is applied first, then the fixed random yaw and 2.5
            // degree pitch tilt the whole model, so it turns about its own tilted axis. _yawSpin
            // grows by 90 degrees per second and is never wrapped.
            _opaqueModelInstances.Contents[0].WorldTransform = Matrix.CreateFromYawPitchRoll(_yawSpin, 0f, 0f) * Matrix.CreateFromYawPitchRoll(_yaw, PITCH, 0f);
            // Translation is set after the rotation because assigning the product above replaced
            // the whole matrix, position included.
            _opaqueModelInstances.Contents[0].WorldTransform.Translation = GlobalAccess.TheGameSaveData.SaveBeaconPosition;
            _lightPower.Update(timeElapsed);

            // Update, light.
            _lightInstances.Contents[0].PositionAndRadius = new Vector4(GlobalAccess.TheGameSaveData.SaveBeaconPosition, RADIUS);
            // Only the W component, the light's power, pulses; the colour stays fixed.
            _lightInstances.Contents[0].ColorAndPower.W = _lightPower.Value;
        }

        /// <summary>
        /// Draw the model.
        /// </summary>
        public void DrawModelInstances()
        {            
            GlobalAccess.TheInstancingHelper.DrawModels(eModelType.SaveBeacon01, _opaqueModelInstances);
        }

        /// <summary>
        /// Draw lights.
        /// </summary>
        public int QueueLights()
        {
            GlobalAccess.TheInstancingHelper.QueueLights(_lightInstances);
            // Returns how many lights were queued, which is the one light added in the
            // constructor.
            return _lightInstances.Count;
        }        

        /// <summary>
        /// Moves the model if appropriate.
        /// </summary>
        private void OnCinematicEvents(object sender, CinematicEventArgs cinematicEventArgs)
        {
            // Only PlaceSaveBeacon is handled; all other event types are ignored.
            switch(cinematicEventArgs.EventType)
            {
                case eCinematicEventType.PlaceSaveBeacon:
                    // The beacon is moved before SaveData runs, so the saved data holds its new
                    // position.
                    UpdateTransform(cinematicEventArgs.Position);
                    GlobalAccess.TheEntityManager.OnSaveBeaconPlaced();
                    GlobalAccess.TheEventLogger.LogMajorEvent(LocalizationHelper.GetStringBuilder(eTextTag.EventSaveBeaconPlaced));
                    SaveData();
                    // Forces a full garbage collection right after the save call returns.
                    GC.Collect();
                    break;
            }
        }

        /// <summary>
        /// Saves data through save/load helper.  Again, lame, but it works for Pax.
        /// </summary>
        private static void SaveData()
        {
            // Trial only calls UpdateSaveGameData, while both full statuses write to the storage
            // device. Any status not listed does nothing.
            switch(SettingsSingleton.Instance.gameplay.ProductStatus)
            {
                case eProductStatus.Trial:
                    GlobalAccess.TheSaveLoadHelper.UpdateSaveGameData(false);
                    break;
                case eProductStatus.FullWithSavedGame:
                    GlobalAccess.TheSaveLoadHelper.SaveGameDataToStorageDevice(false);
                    break;
                case eProductStatus.FullWithoutSavedGame:
                    GlobalAccess.TheSaveLoadHelper.SaveGameDataToStorageDevice(false);
                    // After the first write the status becomes FullWithSavedGame, so later saves
                    // take the branch above.
                    SettingsSingleton.Instance.gameplay.ProductStatus = eProductStatus.FullWithSavedGame;
                    break;
            }
        }

        /// <summary>
        /// Updates and places the model based on the position and the current orientation of the player.
        /// </summary>
        private void UpdateTransform(Vector3 position)
        {
            // Offset based on player's orientation.
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            // The offset is half a unit along the officer's facing: yaw 0 gives (0, 0, 0.5) and
            // yaw 90 degrees gives (0.5, 0, 0). Cos(-yaw) equals cos(yaw).
            Vector3 offset = new Vector3((float)Math.Sin(officer.Yaw), 0f, (float)Math.Cos(-officer.Yaw)) * OFFSET_DISTANCE;
            GlobalAccess.TheGameSaveData.SaveBeaconPosition = position + offset;

            // Reset.
            _yawSpin = 0f;
            // A random fraction of a full turn gives each placement its own tilt direction.
            _yaw = MoreMathHelper.GetRandomUnitFloat() * MathHelper.TwoPi;
            // Refreshes the transform and light at once with zero elapsed time, so the spin does
            // not advance.
            Update(0f);
        }
    }
}
