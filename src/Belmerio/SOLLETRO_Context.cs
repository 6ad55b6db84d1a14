/*
 * Keeps one context object each for gameplay, editor and front end, loads them all, and runs only
 * the one that Context.Current selects, published as GlobalAccess.TheContext. The engine calls
 * LoadContent first; PostLoadContent must then be called to initialize every context, activate the
 * current one and subscribe to menu events. A switch happens either when a menu event requests one
 * or when Update notices Context.Current was changed elsewhere. Draw only counts frames and shows
 * frame-rate debug text; contexts are not drawn here.
 */
namespace Belmerio
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using Entities;
    using Belmerio.Core;
    using Belmerio.Core.Debugging;
    using Belmerio.Editor;
    using Belmerio.Engine.Graphics;
    using Belmerio.Gameplay;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Settings;
    #endregion
    
    public class SOLLETRO_Context : DrawableGameComponent
    {
        public SOLLETRO_Context(Game game, World world, GC_ProjectileManager projectileManager) : base(game)
        {
            mContexts.Add(eContext.GAMEPLAY, new GameplayContext(projectileManager));
            mContexts.Add(eContext.EDITOR, new EditorContext(world));
            mContexts.Add(eContext.FRONT_END, new FrontEndContext());
        }

        protected override void LoadContent()
        {
            foreach (var pair in mContexts)
            {
                pair.Value.LoadContent(Game);
            }
        }

        public void PostLoadContent()
        {
            foreach (var pair in mContexts)
            {
                pair.Value.Initialize(Game);
                pair.Value.PostLoadContent();
            }

            MakeCurrent();
            GlobalAccess.UpdateMembers(Game);

            MenuEvents.Handlers += OnMenuEvents;
        }

        public override void Update(GameTime gameTime)
        {
            GarbageTracer.Begin(Garbage.SOLLETRO_Context);

            // Updating the frame rate must be done first.
            frameRate.Update(gameTime);

            // Context.Current can be assigned outside this class, so each update compares it with
            // the last activated value and swaps contexts when they differ.
            if (eLastKnownContext != Context.Current)
            {
                MakeCurrent();
            }

            // Only the active context is updated; the others stay idle until switched to.
            GlobalAccess.TheContext.Update(GUIHelper.GetTimeElapsed(gameTime));

            GarbageTracer.End();
        }

        public override void Draw(GameTime gameTime)
        {
            GarbageTracer.Begin(Garbage.SOLLETRO_Context);

            // Drawing frame rate must be done last.
            frameRate.IncrementFrameCounter();
            frameRate.AddDebugText(Context.Current);

            GarbageTracer.End();
        }

        public void OnPlayerSignOut(object sender, SignedOutEventArgs signedOutEventArgs)
        {
            // This method will unfortunately kick the player back to the start up screen and lose any game progress.
            FrontEndContext.ThrowPlayerBackToPressStartScreen();
        }

        private void MakeCurrent()
        {
            // When no context has been set yet, the null-conditional skips Stop.
            GlobalAccess.TheContext?.Stop();
            GlobalAccess.TheInputManager.FlushAll();

            // Recording the value here keeps Update from treating the same change as pending and
            // switching again.
            eLastKnownContext   = Context.Current;
            GlobalAccess.TheContext = mContexts[Context.Current];
            GlobalAccess.TheContext.Start();
        }

        private void OnMenuEvents(object sender, MenuEventArgs menuEventArgs)
        {
            // Menu event types not listed here are ignored.
            switch (menuEventArgs.Type)
            {
                case eMenuEventType.SwitchToEditorContext:
                    SwitchTo(eContext.EDITOR);
                    break;

                case eMenuEventType.Gameplay_ReturnToFrontEnd:
                    SwitchTo(eContext.FRONT_END); 
                    break;

                case eMenuEventType.Editor_SwitchToGameplayContext:
                    SwitchTo(eContext.GAMEPLAY);
                    break;
            }
        }

        private void SwitchTo (eContext context)
        {
            // Assigning Context.Current first makes MakeCurrent pick this context and record it,
            // so the next Update sees no pending change.
            Context.Current = context;

            MakeCurrent();
            ExitAllMenus();
            GlobalAccess.TheInputManager.FlushAll();
        }

        private static void ExitAllMenus()
        {
            // Clears pause and menu flags so the newly started context does not begin inside a
            // menu left open by the previous one.
            SettingsSingleton.Instance.Gameplay.IsInPauseMenu = false;
            SettingsSingleton.Instance.Gameplay.IsInMainDevMenu = false;
            SettingsSingleton.Instance.Gameplay.IsPaused = false;
            SettingsSingleton.Instance.Editor.IsInPauseMenu = false;
        }

        private const float SECONDS_BEFORE_TRIAL_ENDED = 420f;
        private eContext eLastKnownContext = eContext.FRONT_END;

        /// <summary>
        /// Filled by the constructor with one entry per context; indexing it with any other
        /// eContext value throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<eContext, Core.IContextInterface> mContexts = new Dictionary<eContext, Core.IContextInterface>();

        private readonly FrameRate frameRate = new FrameRate();
    }
}
