/*
 * Runs the front-end menu context. Until the shared controller-and-storage selection reports
 * complete, Update and DrawGUI drive the select-storage page; after that they drive the front-end
 * menu handler instead. The menu handler is started in one of two places: in Start when selection
 * was already complete, or in the Update frame where selection first completes. Both paths call
 * UpdateProductStatus first. Start and Stop flip the in-frontend-menu gameplay flag, write a yaw
 * into the camera data and post matching cinematic events, and the world drawing hooks forward to
 * the global scene inside named PIX profiler events.
 */
using System;
using System.IO; // for StreamReader

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using Belmerio.Core;
using Belmerio.Core.Debugging;

using Belmerio.Engine;

using Belmerio.Engine.Audio;
using Belmerio.Engine.Graphics;
using Belmerio.Gameplay;

using Belmerio.GUI;
using Belmerio.GUI.MenuLibrary;
using Belmerio.GUI.ModelViewController;

using Belmerio.Entities;

using Belmerio.Settings;

namespace Belmerio {
	public class FrontEndContext : IContextInterface, IBehaviourInterface, IDrawWorldInterface, IDrawSpritesInterface {
		public bool AllowOfficerInput
		{
			get { return false; }
		}

		public void LoadContent( Game game ) { }
		/// <summary>
		/// Keeps the game for later controller-storage updates, then initializes the storage page
		/// and loads the menu handler inside a profiler marker that the using block closes once
		/// both finish.
		/// </summary>
		public void Initialize( Game game )
		{
			_game = game;
			using( new ProfileMarker( SOLLETRO_ProfilerManager.loadFrontEndContext ) ) {
				_selectStoragePage.Initialize();
				_menuHandler.LoadAndInitialize( game );
			}
		}
		public void PostLoadContent() {}

		/// <summary>
		/// Clears only the chosen-controller flag on the static storage, so every instance of this
		/// context sees it, and DrawGUI draws the start-game prompt again.
		/// </summary>
		public static void ResetController() { _controllerStorage.HaveChosenController = false; }

		public void Start()
		{
			GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();

			// When selection finished earlier the menu starts at once; otherwise Update starts it
			// in the frame where selection completes.
			if( _controllerStorage.IsComplete() ) {
				UpdateProductStatus();
				_menuHandler.Start();
			}
			SettingsSingleton.Instance.Gameplay.IsInFrontendMenu = true;

			CameraData data = GlobalAccess.TheCamera.GetData();
			data.Yaw = FrontEndCamera.STARTING_YAW;

			_cinematicEventArgs.Setup( eCinematicEventType.StartFrontEnd );
			CinematicEvents.Post( this, _cinematicEventArgs );

			// With the frame-rate profiling dev setting on, input is flushed and the current
			// context is switched straight to gameplay.
			if( SettingsSingleton.Instance.Dev.ProfileFrameRate ) {
				GlobalAccess.TheInputManager.FlushAll();
				Context.Current = eContext.GAMEPLAY;
			}
			// Forces a full garbage collection as part of entering this context.
			GC.Collect();
		}
		/// <summary>
		/// Reverses Start: stops the menu, clears the front-end flag, writes the run-and-gun
		/// starting yaw and posts the stop event, with input flushed last.
		/// </summary>
		public void Stop() {
			_menuHandler.Stop();
			SettingsSingleton.Instance.Gameplay.IsInFrontendMenu = false;

			CameraData data = GlobalAccess.TheCamera.GetData();
			data.Yaw = SettingsSingleton.Instance.RunAndGunCamera.initialYaw;

			_cinematicEventArgs.Setup( eCinematicEventType.StopFrontEnd );
			CinematicEvents.Post( this, _cinematicEventArgs );

			GlobalAccess.TheInputManager.FlushAll();
		}


		public void ProcessInput( GameTime gameTime ) {}
		/// <summary>
		/// The storage page and the controller storage update each frame until IsComplete is true.
		/// The second IsComplete check catches completion within this same frame, so the menu
		/// handler starts without waiting a frame, and from the next frame the first branch is
		/// taken.
		/// </summary>
		public void Update( float timeElapsed ) {
			if( _controllerStorage.IsComplete() ) {
				_menuHandler.Update( timeElapsed );
			} else {
				_selectStoragePage.Update( timeElapsed );
				_controllerStorage.Update( _game, timeElapsed );

				if( _controllerStorage.IsComplete() ) {
					UpdateProductStatus();
					_menuHandler.Start();
				}
			}
		}

		public void DrawSingleSidedUberModels()
		{
			PIXHelper.BeginEvent( "FrontEndContext.DrawSingleSidedUberModels()" );
			GlobalAccess.TheScene.DrawSingleSidedUberModels();
			PIXHelper.EndEvent();
		}
		public void QueueModelInstances()
		{
			PIXHelper.BeginEvent( "FrontEndContext.QueueModelInstances()" );
			GlobalAccess.TheScene.QueueModelInstances(); // queue models here since we always draw
			PIXHelper.EndEvent();
		}
		public void DrawModels()
		{
			PIXHelper.BeginEvent( "FrontEndContext.DrawModels()" );
			GlobalAccess.TheScene.DrawModels();
			PIXHelper.EndEvent();
		}
		public void QueueAdditiveLighting()
		{
			PIXHelper.BeginEvent( "FrontEndContext.QueueAdditiveLighting()" );
			GlobalAccess.TheScene.QueueAdditiveLighting();
			PIXHelper.EndEvent();
		}
		public void QueueNegativeLighting()
		{
			PIXHelper.BeginEvent( "FrontEndContext.QueueNegativeLighting()" );
			GlobalAccess.TheScene.QueueNegativeLighting();
			PIXHelper.EndEvent();
		}
		public void DrawParticles() {
			PIXHelper.BeginEvent( "FrontEndContext.DrawParticles()" );
			GlobalAccess.TheScene.DrawParticles();
			PIXHelper.EndEvent();
		}

		public void QueueAlphaBlendedModelInstances() {}
		public void QueueAdditiveModelInstances() {
			PIXHelper.BeginEvent( "FrontEndContext.QueueAdditiveModelInstances()" );
			GlobalAccess.TheScene.QueueAdditiveModelInstances();
			PIXHelper.EndEvent();
		}

		public void DrawSprites( SpriteBatch spriteBatch )
		{}
		public void DrawGUI( IGUI_LightManagerInterface guiLightManager )
		{
			if( _controllerStorage.IsComplete() ) {
				_menuHandler.Draw( Vector2.Zero, guiLightManager );
			} else {
				// The start-game prompt is drawn only while no controller has been chosen.
				_selectStoragePage.DrawStartGame = !_controllerStorage.HaveChosenController;
				_selectStoragePage.DrawGUI( guiLightManager );
			}
		}


		/// <summary>
		/// Sets the current context to the front end and resets the static selection, so Update and
		/// DrawGUI go back to the select-storage page.
		/// </summary>
		public static void ThrowPlayerBackToPressStartScreen()
		{
			Context.Current = eContext.FRONT_END;
			_controllerStorage.Reset();
		}


		/// <summary>
		/// Marks the product as Trial when the guide reports trial mode or the dev setting forces
		/// simulated trial; no other status is ever written here, so a status stored otherwise
		/// stays as it was.
		/// </summary>
		private static void UpdateProductStatus()
		{
			if( SettingsSingleton.Instance.Dev.SimulateTrial ) {
				Guide.SimulateTrialMode = true;
			}
			if( Guide.IsTrialMode || Guide.SimulateTrialMode ) {
				SettingsSingleton.Instance.Gameplay.ProductStatus = eProductStatus.Trial;
			}
		}

		private Game _game;
		private readonly ViewSelectStoragePage _selectStoragePage = new ViewSelectStoragePage();
		private readonly FrontendMenuHandler _menuHandler = new FrontendMenuHandler();
		private readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();
		/// <summary>
		/// Static, so the selection state outlives any one context instance and the static reset
		/// methods can reach it.
		/// </summary>
		private static readonly ControllerSelectStorage _controllerStorage = new ControllerSelectStorage();
	}
}
