/*
 * Owns the front-end, run-and-gun and conversation cameras. On every game update it points the
 * global camera at the one that matches the current context and gameplay submode, then updates
 * that camera with the elapsed time. Talk and resume interaction events aim the conversation
 * camera at the interacted entity, and that camera becomes active once the submode is
 * Conversation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Gameplay;
using Belmerio.Entities;
namespace Belmerio.Gameplay {
	public class GC_CameraManager : GameComponent {

		public GC_CameraManager( Game game ) : base( game )
		{
			_frontEndCamera = new FrontEndCamera();
			_runAndGunCamera = new RunAndGunCamera();
			_conversationCamera = new ConversationCamera();
		}

		public override void Initialize()
		{
			_frontEndCamera.Initialize( Game );
			_runAndGunCamera.Initialize( Game );
			_conversationCamera.Initialize( Game );

			// The front-end camera stays global until the first Update selects by context.
			GlobalAccess.TheCamera = _frontEndCamera;

			// setup events
			InteractEvents.Handlers += OnInteractEvent;
		}

		public override void Update( GameTime gameTime )
		{
			ValidateCameraAsAppropriateToCurrentContext();
			GlobalAccess.TheCamera.Update( GUIHelper.GetTimeElapsed( gameTime ) );
		}

		/// <summary>
		/// Reselected every frame; any context other than front end, gameplay or editor falls back
		/// to the run-and-gun camera.
		/// </summary>
		private void ValidateCameraAsAppropriateToCurrentContext()
		{
			switch( Context.Current ) {
				case eContext.FRONT_END: GlobalAccess.TheCamera = _frontEndCamera; break;
				case eContext.GAMEPLAY:
					switch( GameplayContext.CurrentSubmode ) {
						case eSubmode.Conversation:
							GlobalAccess.TheCamera = _conversationCamera;
							break;
						default:
							GlobalAccess.TheCamera = _runAndGunCamera;
							break;
					}
					break;
				// In the editor the camera set by EditorContext is kept.
				case eContext.EDITOR: break;
				default: GlobalAccess.TheCamera = _runAndGunCamera; break;
			}
		}

		protected void OnInteractEvent( object sender, InteractEventArgs interactEventArgs )
		{
			// Events without an entity are ignored, as are all event types other than the two
			// below.
			if( interactEventArgs.Entity != null ) {
				switch( interactEventArgs.EventType ) {
					case eInteractEventType.TalkWith:
					case eInteractEventType.InteractResume:
						_conversationCamera.Activate( interactEventArgs.Entity );
						break;
				}
			}
		}

		private readonly FrontEndCamera _frontEndCamera;
		private readonly RunAndGunCamera _runAndGunCamera;
		private readonly ConversationCamera _conversationCamera;
	}
}
