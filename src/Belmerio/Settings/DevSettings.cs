/*
 * Collects development and debug switches: which buffer to draw, which render and update passes
 * run, cheats, menus and profiling. Nothing here is read from content, because the constructor
 * alone assigns the values. The instance held by SettingsSingleton is marked
 * ContentSerializerIgnore, so changing any of these values means changing the code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class DevSettings
    {
        public eDrawBuffer DrawBuffer;
        public bool DrawFrameRate;
        public bool DrawTimeRuler;
        public bool DrawDebugInfo;
        public bool DrawPhysics;

        public bool IsFinalVersion;

        public bool UseUpdateThread;
        public bool SynchronizeWithVerticalRetrace;
        public bool DrawAdditiveLighting;
        public bool DrawNegativeLighting;
        public bool UpdateVisualEffects;
        public bool DrawVisualEffects;
        public bool UpdateEntities;
        public bool DrawEntities;
        public bool DrawUberModels;
        public bool DrawModelInstances;
        public bool DrawWater;
        public bool DrawSSAO;
        public bool DrawSky;
        public bool PostProcessing;
        public bool DrawMinimap;
        public bool DrawSprites;
        public bool DrawHUD_GUI_Sprites;
        public bool IsFullScreenOnPC;

        public bool GodMode;
        public bool InfiniteAmmo;
        public bool DumbAI;
        public bool SimulateTrial;

        /// <summary>
        /// Profilers and ProfileGarbageCollection are assigned only inside the IsFinalVersion
        /// block. When that block does not run, they keep the bool default of false.
        /// </summary>
        public bool Profilers;
        public bool ProfileGarbageCollection;
        public bool ProfileFrameRate;
        public bool ProfileIndoors;

        public bool DevMenu;
        public bool DebugText;

        /// <summary>
        /// Values are assigned in three passes, and each pass overrides the one before: the plain
        /// defaults, then the IsFinalVersion block, then the ProfileFrameRate block. The later
        /// block wins. For example, DevMenu and DebugText start true but end false whenever
        /// IsFinalVersion is true.
        /// </summary>
        public DevSettings()
        {
            DrawBuffer = eDrawBuffer.Frame;
            DrawFrameRate = false;
            DrawTimeRuler = false;
            DrawDebugInfo = false;
            DrawPhysics = false;
            SynchronizeWithVerticalRetrace = true;

            UseUpdateThread = true;
            DrawAdditiveLighting = true;
            DrawNegativeLighting = true;
            UpdateVisualEffects = true;
            DrawVisualEffects = true;
            UpdateEntities = true;
            DrawEntities = true;
            DrawUberModels = true;
            DrawModelInstances = true;
            DrawWater= true;
            DrawSSAO = true;
            DrawSky = true;
            PostProcessing = true;
            DrawMinimap = true;
            DrawSprites = true;
            DrawHUD_GUI_Sprites = true;
            IsFullScreenOnPC = false;

            GodMode = false;
            InfiniteAmmo = false;
            DumbAI = false;
            SimulateTrial = false;

            ProfileFrameRate = false;
            ProfileIndoors = false;

            DevMenu = true;
            DebugText = true;

            IsFinalVersion = true;

            if (IsFinalVersion)
            {
                DrawFrameRate = false;
                SynchronizeWithVerticalRetrace = true;

                Profilers = false;
                ProfileGarbageCollection = false;
                GodMode = false;
                InfiniteAmmo = false;
                DumbAI = false;
                SimulateTrial = false;

                ProfileFrameRate = false;
                SynchronizeWithVerticalRetrace = true;

                DevMenu = false;
                DebugText = false;
            }

            // This block runs after the final-version block, so its values take precedence. With
            // frame-rate profiling on, it shows the frame rate, turns vertical sync off, and
            // enables infinite ammo, dumb AI and debug text.
            if (ProfileFrameRate)
            {
                DrawFrameRate = true;
                SynchronizeWithVerticalRetrace = false;
                InfiniteAmmo = true;
                DumbAI = true;
                DebugText = true;
            }
        }
    }
}
