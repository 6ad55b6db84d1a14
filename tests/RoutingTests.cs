/*
 * Checks that control values reach their handlers: menu button args switch contexts, end-game
 * closes the dev menu, submode changes, pad buttons map to inputs, beam events reach the editor,
 * and the product status is updated. Many objects are created with GetUninitializedObject, which
 * skips their constructors, and get only the private fields the tested method reads, set through
 * reflection with ANY. Static state such as the submode table, handler lists and the save/load
 * helper is restored in finally blocks. FakeSubmode and FakeContext record Start and Stop so tests
 * can see which one was switched to. InputManagerPushing and PressButton reproduce one pad frame
 * and one menu press.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Belmerio.Core;
using Belmerio.Editor;
using Belmerio.Engine.Graphics;
using Belmerio.Gameplay;
using Belmerio.GUI.MenuLibrary;
using Belmerio.Input;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Belmerio.Tests
{
    /// <summary>
    /// Control values reach the code written for them: menu presses, context and submode switches,
    /// input and the trial status.
    /// </summary>
    public class RoutingTests
    {
        /// <summary>
        /// Binding flags that match public or private, instance or static members, for private
        /// fields and methods reached through reflection.
        /// </summary>
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [Theory]
        [InlineData("SwitchToEditorContext", eContext.EDITOR)]
        [InlineData("Gameplay_ReturnToFrontEnd", eContext.FRONT_END)]
        [InlineData("Editor_SwitchToGameplayContext", eContext.GAMEPLAY)]
        public void MenuButtonArgSwitchesToTheRegisteredContext(string arg, eContext expected)
        {
            // A fake input manager is installed before the switch, so the switch sees a connected
            // controller with nothing pressed.
            GlobalAccess.TheInputManager = new FakeInput();
            var contexts = new Dictionary<eContext, IContextInterface>();
            foreach (var key in new[] { eContext.GAMEPLAY, eContext.EDITOR, eContext.FRONT_END })
                contexts[key] = new FakeContext();
            // Built without running the constructor; only mContexts is set, so OnMenuEvents sees
            // just the three fake contexts.
            var solletro = (SOLLETRO_Context)RuntimeHelpers.GetUninitializedObject(typeof(SOLLETRO_Context));
            typeof(SOLLETRO_Context).GetField("mContexts", ANY).SetValue(solletro, contexts);
            // The private OnMenuEvents is bound to this instance and added to the static
            // MenuEvents list for the press only.
            var handler = (MenuEventHandler)Delegate.CreateDelegate(typeof(MenuEventHandler), solletro,
                typeof(SOLLETRO_Context).GetMethod("OnMenuEvents", ANY));
            MenuEvents.Handlers += handler;
            try
            {
                PressButton(arg);
            }
            finally
            {
                MenuEvents.Handlers -= handler;
            }

            // The arg must set the current context, install the matching fake globally and start
            // it.
            Assert.Equal(expected, Context.Current);
            Assert.Same(contexts[expected], GlobalAccess.TheContext);
            Assert.True(((FakeContext)contexts[expected]).Started);
        }

        [Fact]
        public void EndGamePressClosesTheDevMenu()
        {
            // Both flags start true, so the assertions show that the press cleared them.
            SettingsSingleton.Instance.Gameplay.IsInMainDevMenu = true;
            SettingsSingleton.Instance.Gameplay.IsPaused = true;
            var devMenu = new DevMenuHandler();
            // Start subscribes the dev menu to the press; Stop in finally removes it even when the
            // press throws.
            devMenu.Start();
            try
            {
                PressButton("Gameplay_ReturnToFrontEnd");
            }
            finally
            {
                devMenu.Stop();
            }

            Assert.False(SettingsSingleton.Instance.Gameplay.IsInMainDevMenu);
            Assert.False(SettingsSingleton.Instance.Gameplay.IsPaused);
        }

        /// <summary>Input leaves the idle credits for run-and-gun; closing the pause menu keeps play there.</summary>
        [Fact]
        public void LeavingIdleLandsInRunningRunAndGunAndClosingThePauseMenuStaysThere()
        {
            // _submodes is static and shared, so it is copied here and rebuilt in finally. Until
            // then, every eSubmode maps to a fake that records Start and Stop.
            var submodes = (Dictionary<int, ISubmodeInterface>)typeof(GameplayContext).GetField("_submodes", ANY).GetValue(null);
            var saved = new Dictionary<int, ISubmodeInterface>(submodes);
            submodes.Clear();
            foreach (eSubmode submode in Enum.GetValues(typeof(eSubmode)))
                submodes[(int)submode] = new FakeSubmode();
            // CurrentSubmode is set to Idle through its private setter, without starting or
            // stopping anything.
            typeof(GameplayContext).GetProperty("CurrentSubmode", ANY).SetValue(null, eSubmode.Idle);
            GlobalAccess.TheInputManager = new FakeInput { PlayerIsIdle = false };
            var saveLoadHelper = GlobalAccess.TheSaveLoadHelper;
            try
            {
                // Input reports the player as not idle, so the idle submode switches to RunAndGun,
                // starting it and stopping Idle.
                typeof(SubmodeIdle).GetMethod("CheckForLeavingIdleSubmode", ANY).Invoke(null, null);

                Assert.Equal(eSubmode.RunAndGun, GameplayContext.CurrentSubmode);
                Assert.True(((FakeSubmode)submodes[(int)eSubmode.RunAndGun]).Started);
                Assert.True(((FakeSubmode)submodes[(int)eSubmode.Idle]).Stopped);

                // Resume (or B at the top level) posts CloseRootMenu to the pause menu handler.
                GlobalAccess.TheSaveLoadHelper = StubbedLibraryTests.Fake.Of<ISaveLoadHelperInterface>();
                // The pause handler gets CloseRootMenu with a fake save/load helper installed. The
                // run-and-gun idle check that follows must leave the submode on RunAndGun.
                typeof(GameplayMainMenuHandler).GetMethod("OnMenuEvents", ANY).Invoke(new GameplayMainMenuHandler(),
                    new object[] { this, new MenuEventArgs(eMenuEventType.CloseRootMenu) });
                typeof(SubmodeRunAndGun).GetMethod("CheckForSwitchingToIdleContext", ANY).Invoke(null, null);

                Assert.Equal(eSubmode.RunAndGun, GameplayContext.CurrentSubmode);
            }
            finally
            {
                // Restores the global helper and the original submode table, in both cases.
                GlobalAccess.TheSaveLoadHelper = saveLoadHelper;
                submodes.Clear();
                foreach (var pair in saved) submodes.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Each row names a field of the input state and an input that must read as pressed when
        /// that button is down. Several inputs share one button.
        /// </summary>
        [Theory]
        [InlineData("IsPushingA", eInput.GUI_Select)]
        [InlineData("IsPushingA", eInput.DeathRespawnPlayer)]
        [InlineData("IsPushingB", eInput.GUI_Cancel)]
        [InlineData("IsPushingB", eInput.GoToNextDisplayBox)]
        [InlineData("IsPushingStart", eInput.TogglePauseMenu)]
        [InlineData("IsPushingUp", eInput.GUI_ScrollUp)]
        [InlineData("IsPushingLeftBumper", eInput.PerformanceGridPreviousModel)]
        public void InputCallersReadIsSetByItsButton(string button, eInput input)
        {
            var manager = InputManagerPushing(button);

            Assert.True(manager.GetPressedDownState(input));
        }

        [Fact]
        public void LightingBeamDeleteReachesEditorContext()
        {
            Context.Current = eContext.EDITOR;
            // The editor is built without its constructor and given an empty light list, a
            // reusable event-args object and a lighting beam as its current beam.
            var editor = (EditorContext)RuntimeHelpers.GetUninitializedObject(typeof(EditorContext));
            typeof(EditorContext).GetField("_lights", ANY).SetValue(editor, new List<LightInstance>());
            typeof(EditorContext).GetField("_tractorBeamEventArgs", ANY).SetValue(editor, new TractorBeamEventArgs());
            var beam = RuntimeHelpers.GetUninitializedObject(typeof(LightingTractorBeam));
            FieldInfo transform = typeof(BaseTractorBeam).GetField("_theBeamTransform", ANY);
            // The beam transform is static and filled only when empty, so an earlier test's
            // transform is reused.
            if (transform.GetValue(null) == null)
                transform.SetValue(null, RuntimeHelpers.GetUninitializedObject(typeof(TractorBeamTransform)));
            typeof(EditorContext).GetField("_currentBeam", ANY).SetValue(editor, beam);
            var posted = new List<eTractorBeamEventType>();
            // The listener records every post, including the editor's reply to the CutLight post.
            TractorBeamEventHandler listener = (sender, e) => posted.Add(e.Type);
            // The editor's private handler is bound to the uninitialized instance and added before
            // the listener.
            var handler = (TractorBeamEventHandler)Delegate.CreateDelegate(typeof(TractorBeamEventHandler), editor,
                typeof(EditorContext).GetMethod("OnTractorBeamEvents", ANY));
            TractorBeamEvents.Handlers += handler;
            TractorBeamEvents.Handlers += listener;
            try
            {
                // What the lighting beam posts for "delete light"; with no lights the editor
                // answers with an Error post.
                var args = new TractorBeamEventArgs();
                args.Setup(eTractorBeamEventType.CutLight, Vector3.Zero);
                TractorBeamEvents.Post(beam, args);
            }
            finally
            {
                TractorBeamEvents.Handlers -= handler;
                TractorBeamEvents.Handlers -= listener;
            }

            // With no lights to cut, the editor's reply must include an Error post.
            Assert.Contains(eTractorBeamEventType.Error, posted);
        }

        /// <summary>B cuts with the lighting beam and is also the menus' Cancel: the beam's menu stays shown.</summary>
        [Fact]
        public void CancelLeavesTheTractorBeamMenuOnScreen()
        {
            var rootMenu = new RootMenu();
            rootMenu.MenuItems.Add(new MenuButton());
            // The tractor beam menu is attached to the root menu holding one button.
            new TractorBeamMenu(rootMenu);
            rootMenu.Show();
            // The root menu's transition is read so its direction can be checked after Cancel; one
            // 0.1 s update advances it first.
            var transition = (Transition)typeof(SubMenu).GetField("_transition", ANY).GetValue(rootMenu);
            transition.Update(0.1f);

            rootMenu.HandleEvent(eMenuEventType.Cancel, out bool handled);

            // Cancel must not start the outro that would hide the menu.
            Assert.NotEqual(eTransitionDirection.Outro, transition.Direction);
        }

        [Fact]
        public void TrialModeMakesTheStatusTrial()
        {
            // The status starts as a full game, so the assertion sees it change to Trial.
            SettingsSingleton.Instance.Gameplay.ProductStatus = eProductStatus.FullWithSavedGame;

            typeof(FrontEndContext).GetMethod("UpdateProductStatus", ANY).Invoke(null, null);

            Assert.Equal(eProductStatus.Trial, SettingsSingleton.Instance.Gameplay.ProductStatus);
        }

        /// <summary>The game's input manager with one pad button down (or none) for this frame.</summary>
        internal static GC_InputManager InputManagerPushing(string button)
        {
            // Built without its constructor; _inputState is created with its non-public
            // constructor, and the named button field is set true unless button is null.
            var manager = (GC_InputManager)RuntimeHelpers.GetUninitializedObject(typeof(GC_InputManager));
            FieldInfo stateField = typeof(GC_InputManager).GetField("_inputState", ANY);
            object state = Activator.CreateInstance(stateField.FieldType, true);
            if (button != null) state.GetType().GetField(button).SetValue(state, true);
            stateField.SetValue(manager, state);
            // The four per-input state arrays are sized to eInput.Total, so every input starts not
            // pressed.
            foreach (var name in new[] { "_isPressedDown", "_wasReleasedThenPressedDown", "_wasPressedDownThenReleased", "_lastPressedDownState" })
                typeof(GC_InputManager).GetField(name, ANY).SetValue(manager, new bool[(int)eInput.Total]);
            // In a menu, so the run-and-gun block (which needs the officer) is skipped.
            SettingsSingleton.Instance.Gameplay.IsInPauseMenu = true;
            try
            {
                // Reads the pushed button into per-input pressed states; the pause flag set above
                // is cleared in finally even if the call throws.
                typeof(GC_InputManager).GetMethod("UpdatePushedStatesKeysAndButtons", ANY).Invoke(manager, null);
            }
            finally
            {
                SettingsSingleton.Instance.Gameplay.IsInPauseMenu = false;
            }
            // The press and release states are then computed for every input in turn, from 0 up to
            // Total - 1.
            MethodInfo edges = typeof(GC_InputManager).GetMethod("UpdatePressedAndReleased", ANY);
            for (int i = 0; i < (int)eInput.Total; i++)
                edges.Invoke(manager, new object[] { (eInput)i });
            return manager;
        }

        /// <summary>Shows a one-button menu and presses the button, as RootMenu does on Accept.</summary>
        private static void PressButton(string arg)
        {
            // The shown menu gets one 0.1 s update before Press reaches its only button.
            var menu = new TestMenu();
            menu.Items.Add(new MenuButton { Arg = arg });
            menu.Show();
            menu.Update(0.1f, null);
            menu.HandleEvent(eMenuEventType.Press, out bool handled);
        }

        /// <summary>
        /// Exposes the protected item list so PressButton can add a button.
        /// </summary>
        private class TestMenu : SubMenu
        {
            public MenuItemCollection Items { get { return _menuItems; } }
        }

        /// <summary>
        /// Reports a connected controller with no buttons and centred sticks; only PlayerIsIdle can
        /// be set by a test.
        /// </summary>
        private class FakeInput : IInputManagerInterface
        {
            public bool GetPressedDownState(eInput input) { return false; }
            public bool WasReleasedThenPressedDown(eInput input) { return false; }
            public bool WasPressedDownThenReleased(eInput input) { return false; }
            public void Flush(eInput input) { }
            public void FlushAll() { }
            public bool IsControllerConnected { get { return true; } }
            public Vector2 MovementThumbStick { get { return Vector2.Zero; } }
            public Vector2 AimingThumbStick { get { return Vector2.Zero; } }
            public float TimeSinceInput { get { return 0f; } }
            public bool PlayerIsIdle { get; set; }
        }

        /// <summary>
        /// Records whether Start and Stop were called; every other member does nothing.
        /// </summary>
        private class FakeSubmode : ISubmodeInterface
        {
            public bool Started, Stopped;
            public void Initialize(Game game) { }
            public void Update(float timeElapsed) { }
            public void DrawSprites(SpriteBatch spriteBatch) { }
            public void DrawGUI(IGUI_LightManagerInterface guiLightManager) { }
            public void Start() { Started = true; }
            public void Stop() { Stopped = true; }
        }

        /// <summary>
        /// Reuses FakeSubmode's Started flag for contexts; AllowOfficerInput is always false.
        /// </summary>
        private class FakeContext : FakeSubmode, IContextInterface
        {
            public void DrawSingleSidedUberModels() { }
            public void QueueModelInstances() { }
            public void DrawModels() { }
            public void QueueAdditiveLighting() { }
            public void QueueNegativeLighting() { }
            public void DrawParticles() { }
            public void QueueAlphaBlendedModelInstances() { }
            public void QueueAdditiveModelInstances() { }
            public void LoadContent(Game game) { }
            public void PostLoadContent() { }
            public bool AllowOfficerInput { get { return false; } }
        }
    }
}
