/*
 * Runs the game as an XNA Game in two phases. The constructor and Initialize build the shared
 * managers, the game components (added disabled), the physics space and the global lookups. The
 * first Update then starts PostLoadContent, normally on its own thread. Meanwhile Update and Draw
 * show the loading cloud or the presents page, plus a smoothed percentage read from the world's
 * hectometer counters. The static volatile fields are the state the loading thread and the main
 * loop share. Once PostLoadContent enables the components and sets the completion flag, Update and
 * Draw hand over to the component loop, physics and the settings checks.
 */
#region

using System;
using System.Text;
using System.Threading;
using Belmerio;
using Belmerio.Core;
using Belmerio.GUI;
using Belmerio.GUI.HUD;
using Belmerio.GUI.WorldIcons;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Audio;
using Belmerio.Engine.ForceFeedback;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Belmerio.Entities;
using Belmerio.Gameplay;
using Belmerio.Input;
using Belmerio.RenderTree;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using BEPUphysics;

#endregion

namespace Belmerio
{
    /// <summary>
    /// Inherits the crash reporter but clears _handleExceptions in its constructor, so the
    /// reporter's LoadContent and Draw branches do nothing here.
    /// </summary>
    public class Chapter01 : UnhandledExceptionReporter
    {
        /// <summary>
        /// Weights of the two hectometer counters in the loading percentage. They sum to 100, so
        /// both counters at 200 give a target of 100.
        /// </summary>
        const float LOADED_HECTOMERTERS_PERCENTAGE_FACTOR = 85.0f;
        const float HECTOMETERS_WITH_COLLISION_PERCENTAGE_FACTOR = 15.0f;

        /// <summary>
        /// Bottom-right corner of the safe frame. The percentage text is drawn with its measured
        /// size subtracted from this point, so it sits flush in that corner.
        /// </summary>
        readonly Vector2 LOADING_THREAD_WORLD_PROGRESS_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, GUIDimensions.SAFE_FRAME.Bottom);

        Thread _postLoadContentThread;
        /// <summary>
        /// Set by PostLoadContent as its last statement. Update and Draw poll it every frame to
        /// choose between the loading path and the component loop. It is volatile so the main
        /// thread sees the write made on the loading thread.
        /// </summary>
        static volatile bool _postLoadContentThreadHasCompleted;
        static volatile float _loadingThreadTimeTaken = 0.0f;
        /// <summary>
        /// Name of the current PostLoadContent step, overwritten in place by UpdateProgress.
        /// </summary>
        static volatile StringBuilder _loadingThreadProgress = new StringBuilder( 128 );
        /// <summary>
        /// Rounded percentage text, rebuilt each loading frame by UpdateLoadingArea and drawn by
        /// DrawLoadingThreadProgress.
        /// </summary>
        static volatile StringBuilder _loadingThreadWorldProgress = new StringBuilder( 64 );
        /// <summary>
        /// Eases the shown percentage toward the hectometer-based target. Its current value also
        /// decides whether the loading cloud or the presents page is shown.
        /// </summary>
        static volatile FloatCriticalDamper _loadingThreadPercentageDamper = new FloatCriticalDamper(0.0f, 0.5f);

        readonly Vector3 GRAVITY = new Vector3(0.0f, -9.81f, 0.0f);
        /// <summary>
        /// Handed to the physics space in SetupPhysicsSpace as its cap on time steps per frame.
        /// </summary>
        int MAXIMUM_TIME_STEPS_PER_FRAME = 2;
        readonly GroundMiner _groundMiner;
        readonly MaterialManager _materialManager;
        readonly ObjectiveManager _objectiveManager;
        readonly FontManager _fontManager;
        readonly World _world;
        readonly BEPUphysics.Space _physicsSpace;
        readonly VisualEffectsManager _visualEffectsManager;
        readonly EventLogger _eventLogger;       
        readonly SaveLoadHelper _saveLoadHelper;
        readonly SaveBeacon _saveBeacon;
        /// <summary>
        /// Makes the post-load kickoff in UpdateWhilePostLoadContentIsRunning happen once only.
        /// </summary>
        bool _haveKickedOffPostLoadContentThread;

        GraphicsDeviceManager _graphicsDeviceManager;
 
        /// <summary>
        /// Frames left before GarbageTracer is switched on while garbage profiling is enabled; the
        /// constructor starts it at 4.
        /// </summary>
        int _garbageCountdown;

        GC_InputManager _inputManager;
        GC_AudioManager _audioManager;
        GC_CameraManager _cameraManager;
        GC_EntityManager _entityManager;
        GC_RenderTree _renderTree;
        GC_ForceFeedbackManager _forceFeedbackManager;
        GC_ProjectileManager _projectileManager;
        GC_EnvironmentManager _environmentManager;

        SOLLETRO_Context _context;
        SOLLETRO_DeferredRenderer _renderer;
        SOLLETRO_Sprites _sprites;
        SOLLETRO_DebugText _debugText;
        SOLLETRO_ProfilerManager _profilerManager;
        SOLLETRO_DebugManager _debugManager;
        SOLLETRO_TimeRuler _timeRuler;

        readonly LoadingCloud _loadingCloud = new LoadingCloud();
        /// <summary>
        /// When false, PostLoadContent runs synchronously inside the first Update, and the loading
        /// cloud and percentage are never updated.
        /// </summary>
        readonly bool _shouldUseThreadForPostLoadContent = true;
        readonly GUI.ModelViewController.ViewVelrotoGamesPresentsPage _viewVelrotoGamesPresentsPage = new GUI.ModelViewController.ViewVelrotoGamesPresentsPage();
        /// <summary>
        /// A single instance, reused for every restart request posted from OnActivated.
        /// </summary>
        readonly MenuEventArgs _restartMenuEventArgs = new MenuEventArgs( eMenuEventType.RestartMenu );

        /// <summary>
        /// Called from Main after Run returns and before Dispose, so a post-load thread that is
        /// still running cannot keep the process alive.
        /// </summary>
        public void StopAllThreads()
        {
            if (null != _postLoadContentThread && _postLoadContentThread.IsAlive)
            {
                // A background thread ends with the process if it is still running.
                _postLoadContentThread.IsBackground = true;
            }
        }

        #region PostLoadContent

        /// <summary>
        /// Runs the long load steps in a fixed order: world content, collision, entities, then the
        /// world icons that need the entities, then projectiles, the context and the content flush.
        /// Each step first publishes its name through UpdateProgress. Components are enabled and
        /// environmental sounds started before the completion flag is set, so the main loop never
        /// switches to components that are still disabled.
        /// </summary>
        void PostLoadContent()
        {
            // Pins this thread to hardware thread 4; the physics worker threads take 1, 3 and 5.
            Thread.CurrentThread.SetProcessorAffinity(new[] { 4 });

            // With the dev profiler setting on, the profiler is readied and shown before the other
            // steps so it runs during the load.
            if( SettingsSingleton.Instance.Dev.Profilers )
            {
                _profilerManager.PostLoadContent();
                _profilerManager.Enabled = true;
                _profilerManager.Visible = true;
            }

            UpdateProgress( "World.PostLoadContent()" );
            _world.PostLoadContent();

            UpdateProgress("World.PrepareCollision()");
            _world.PrepareCollision();

            UpdateProgress( "EntityManager.PostLoadContent()" );
            _entityManager.PostLoadContent();

            UpdateProgress("PopulateWorldIcons()");
            PopulateWorldIcons();

            UpdateProgress("ProjectileManager.AllocateProjectiles()");
            _projectileManager.AllocateProjectiles();

            UpdateProgress("Context.PostLoadContent");
            _context.PostLoadContent();

            UpdateProgress("TheStewContentManager.FlushPrefetched");
            GlobalAccess.TheStewContentManager.FlushPrefetched();

            SetGameComponentsReady(true);

            // play the environmental sounds
            _audioManager.PlayEnvironmentalSounds = true;

            // Must stay the last statement, because the main thread reads this flag as proof that
            // every step above has finished.
            _postLoadContentThreadHasCompleted = true;
        }

        /// <summary>
        /// Posted once, at the moment post-load work begins, to start the loading-cloud cinematic.
        /// </summary>
        void PostLoadingCutsceneEvent()
        {
            var cinematicEventArgs = new CinematicEventArgs();
            cinematicEventArgs.Setup( eCinematicEventType.LoadingCloud );
            CinematicEvents.Post( this, cinematicEventArgs );
        }

        /// <summary>
        /// Clears and refills the shared builder in place rather than allocating a new string for
        /// each step.
        /// </summary>
        static void UpdateProgress( string progress )
        {
            _loadingThreadProgress.Length = 0;
            _loadingThreadProgress.AppendLine( progress );
        }

        /// <summary>
        /// Runs on the main thread each loading frame. The target is LoadedHectometers/200*85 +
        /// HectometersWithCollision/200*15. For example, 200 loaded and 100 with collision give 85
        /// + 7.5 = 92.5. The damper moves its current value toward the target, and adding 0.5
        /// before the int cast rounds it, so 92.5 shows as 93%.
        /// </summary>
        static void UpdateLoadingArea( float timeElapsed )
        {
            _loadingThreadTimeTaken += timeElapsed;
            _loadingThreadPercentageDamper.TargetValue = World.LoadedHectometers/200.0f*LOADED_HECTOMERTERS_PERCENTAGE_FACTOR
                                                         + World.HectometersWithCollision/200.0f*HECTOMETERS_WITH_COLLISION_PERCENTAGE_FACTOR;
            _loadingThreadPercentageDamper.Update(timeElapsed);

            var percentageLoadedInt = (int) (_loadingThreadPercentageDamper.CurrentValue + 0.5f);
            _loadingThreadWorldProgress.Length = 0;
            _loadingThreadWorldProgress.AppendNumber(percentageLoadedInt);
            _loadingThreadWorldProgress.Append("%");
        }

        /// <summary>
        /// Has to run between Begin and End of the fast text sprite batch, which DrawStartupScreens
        /// provides.
        /// </summary>
        void DrawLoadingThreadProgress()
        {
            var spriteFont = GlobalAccess.TheFontManager.Get(eFont.Debug);
            var measurement = spriteFont.MeasureString( _loadingThreadWorldProgress );
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString( spriteFont, _loadingThreadWorldProgress, LOADING_THREAD_WORLD_PROGRESS_TEXT_POSITION - measurement, Color.Gray );
        }

        /// <summary>
        /// Collects garbage on the main thread first, then starts PostLoadContent on a separate
        /// named thread.
        /// </summary>
        void KickOffPostLoadContentThread()
        {
            GC.Collect();

            _postLoadContentThread = new Thread(PostLoadContent);
            _postLoadContentThread.Name = "PostLoadContentThread";
            _postLoadContentThread.Start();
        }
        #endregion

        /// <summary>
        /// Gives each talkative entity a speech bubble and a talk-with label, and gives each
        /// searchable a label set up as searchable. Runs inside PostLoadContent after the entity
        /// manager has loaded.
        /// </summary>
        void PopulateWorldIcons()
        {
            var talkativeEntities = _entityManager.TalkativeEntities;
            foreach( var pair in talkativeEntities )
            {
                CreateSpeechBubble(pair.Value);
                CreateSpeechLabel(pair.Value);
            }

            var allSearchables = _entityManager.AllSearchables;
            foreach( var searchable in allSearchables )
            {
                var worldIcon = new Belmerio.GUI.WorldIcons.Label();
                worldIcon.SetupAsSearchable();
                searchable.Initialize( worldIcon );
            }
        }

        static void CreateSpeechBubble( IBaseEntityInterface baseEntity )
        {
            // Each talkative entity must carry an EC_Dialogue component, since its Type is read
            // right after the cast to choose the bubble.
            var dialogueComponent = (EC_Dialogue)baseEntity.GetEntityComponent( typeof( EC_Dialogue ) );
            var speechBubble = new SpeechBubble();
            speechBubble.Setup( dialogueComponent.Type );
            baseEntity.SetWorldIcon( speechBubble );
        }

        static void CreateSpeechLabel( IBaseEntityInterface baseEntity )
        {
            var label = new Belmerio.GUI.WorldIcons.Label();
            label.Setup( eLabelType.TalkWith, baseEntity );
            baseEntity.SetLabel( label );
        }

        ////////////////////////////////////////////////////////////////////////////
        // Constructor()
        ////////////////////////////////////////////////////////////////////////////
        public Chapter01()
        {
             // These readonly managers exist before Initialize runs, which passes several of them
             // to GlobalAccess.Setup.
             _groundMiner = new GroundMiner();
            _materialManager = new MaterialManager();
            _objectiveManager = new ObjectiveManager();
            _fontManager = new FontManager();
            _world = new World();           
            _physicsSpace = new BEPUphysics.Space();
            _visualEffectsManager = new VisualEffectsManager();
            _eventLogger = new EventLogger();
            _saveLoadHelper = new SaveLoadHelper();
            _saveBeacon = new SaveBeacon();

            _garbageCountdown = 4;
            // Clearing the flag keeps the inherited crash-screen code idle. The graphics device
            // manager is created here because XNA needs one before Run creates the device.
            _handleExceptions = false;
            GlobalAccess.InitializeTheStewContentManager(this);
            GlobalAccess.UpdateMembers(this);

            // Settings must be loaded first, since the graphics device manager reads its vsync and
            // fullscreen preferences from them.
            SettingsSingleton.Instance.Load();
            CreateAndSetupGraphicsDeviceManager();

            Context.Current = eContext.FRONT_END;
        }
        
        ////////////////////////////////////////////////////////////////////////////
        // Initialize()
        ////////////////////////////////////////////////////////////////////////////
        protected override void Initialize()
        {
            // Order matters here. Components must exist before they are disabled and added, and
            // GlobalAccess.Setup needs the entity manager and renderer. The objective manager and
            // save beacon initialize after Setup. base.Initialize comes last, so XNA initializes
            // every added component and then calls LoadContent.
            using (new ProfileMarker(SOLLETRO_ProfilerManager.Chapter01_Initialize))
            {
                PreLoadContent();

                GC.Collect();

                CreateGameComponents();

                _groundMiner.Initialize(this);

                // Components are registered disabled and stay idle until PostLoadContent enables
                // them.
                SetGameComponentsReady(false);
                AddGameComponents();

                SetupPhysicsSpace();

                _visualEffectsManager.Initialize();
                _visualEffectsManager.LoadContent(this);

                GlobalAccess.Setup( 
                    this, 
                    _entityManager, 
                    new Engine.Graphics.InstancingHelper( this ), 
                    _materialManager, 
                    _objectiveManager, 
                    _physicsSpace, 
                    _renderer, 
                    _visualEffectsManager, 
                    _eventLogger, 
                    _saveLoadHelper, 
                    _saveBeacon );

                _objectiveManager.Initialize();
                _saveBeacon.Initialize( this );

                _loadingCloud.Initialize();
                _viewVelrotoGamesPresentsPage.Initialize( this );

                // Player sign-outs are routed to the context for the rest of the game's life.
                SignedInGamer.SignedOut += _context.OnPlayerSignOut;

                base.Initialize();
            }
        } // Initialize()

        ////////////////////////////////////////////////////////////////////////////
        // Update()
        ////////////////////////////////////////////////////////////////////////////
        protected override void Update(GameTime gameTime)
        {
            // Until loading completes, base.Update is skipped. Only the audio manager and sprites
            // are updated, called directly here; after that the normal component loop runs.
            var timeElapsed = GUIHelper.GetTimeElapsed(gameTime);

            if( _postLoadContentThreadHasCompleted )
            {
                UpdateAfterPostLoadContentHasCompleted(timeElapsed);
                base.Update(gameTime);
            }
            else
            {
                UpdateWhilePostLoadContentIsRunning(timeElapsed);
                _audioManager.Update(gameTime);
                _sprites.Update(gameTime); // debug GUI
            }
        }

        ////////////////////////////////////////////////////////////////////////////
        // Draw()
        ////////////////////////////////////////////////////////////////////////////
        protected override void Draw(GameTime gameTime)
        {
            // Until loading completes no component draws; only the loading cloud or the presents
            // page appears.
            if( _postLoadContentThreadHasCompleted )
            {
                base.Draw(gameTime);
            }
            else
            {
                DrawStartupScreens();
            }
        } // Draw()

        ////////////////////////////////////////////////////////////////////////////
        // OnActivated()
        ////////////////////////////////////////////////////////////////////////////
        protected override void OnActivated( object sender, System.EventArgs args )
        {
            // We need to restart the game when trial ends to correctly load the content       
            if((eProductStatus.Trial == SettingsSingleton.Instance.Gameplay.ProductStatus) && (false == Guide.IsTrialMode) && (false == Guide.SimulateTrialMode) )
            {
                // The trigger is a stored status of Trial while the guide no longer reports or
                // simulates trial mode. Game data is saved and the status moved to
                // FullWithSavedGame before the restart request, so the next load sees the full
                // version.
                GlobalAccess.TheSaveLoadHelper.SaveGameDataToStorageDevice( false );
                SettingsSingleton.Instance.Gameplay.ProductStatus = eProductStatus.FullWithSavedGame;
                MenuEvents.Post( this, _restartMenuEventArgs );
            }
        }

        #region Update and Draw subroutines
        /// <summary>
        /// Loads materials, fonts and models before any game component is constructed.
        /// </summary>
        void PreLoadContent()
        {
            MaterialManager.PreLoad();
            MaterialHelper.PopulateMaterials();
            _fontManager.PreLoad( this );
            ModelManager.PreLoad( this );
        }

        /// <summary>
        /// On the first call only, it posts the loading cutscene, runs ground miner and renderer
        /// post-load on the main thread, then starts PostLoadContent. Each later call until
        /// completion advances the cloud while the smoothed percentage is under 99.9, or the
        /// presents page otherwise, and then updates the percentage.
        /// </summary>
        void UpdateWhilePostLoadContentIsRunning( float timeElapsed )
        {
            if( false == _haveKickedOffPostLoadContentThread )
            {
                _haveKickedOffPostLoadContentThread = true;
                PostLoadingCutsceneEvent();

                _groundMiner.PostLoadContent( this );
                _renderer.PostLoadContent();

                if(_shouldUseThreadForPostLoadContent)
                {
                    KickOffPostLoadContentThread();
                }
                else
                {
                    // useful for GarbageTracer debugging
                    PostLoadContent();                  
                }
            }

            if( _shouldUseThreadForPostLoadContent )
            {
                if( LoadingCloudIsPresent() )
                {
                    _loadingCloud.Update( timeElapsed );
                }
                else
                {
                    _viewVelrotoGamesPresentsPage.Update( timeElapsed );
                }

                UpdateLoadingArea( timeElapsed);
            }
        }

        /// <summary>
        /// Steps physics with the frame's elapsed time unless the game is paused, then runs garbage
        /// tracing, GUI timing and the vsync check.
        /// </summary>
        void UpdateAfterPostLoadContentHasCompleted(float timeElapsed)
        {
            // update physics local
            if ( false == SettingsSingleton.Instance.Gameplay.IsPaused )
            {
                _physicsSpace.Update(timeElapsed);
            }

            if( SettingsSingleton.Instance.Dev.ProfileGarbageCollection )
            {
                // Counting down from 4 (4→3→2→1→0) enables GarbageTracer on the fourth call. Later
                // calls leave the count at 0, while GarbageTracer.Update keeps running every
                // frame.
                if (_garbageCountdown > 0)
                {
                    --_garbageCountdown;
                    if (_garbageCountdown <= 0)
                    {
                        GarbageTracer.IsEnabled = true;
                    }
                }
                GarbageTracer.Update();
            }

            GUIHelper.Update( timeElapsed );

            CheckForToggleVerticalRetrace();
            CheckForToggleFullscreen();
        }

        /// <summary>
        /// Draws to the back buffer, cleared to black each frame. Then it draws either the cloud
        /// and percentage in one sprite batch pass, or the presents page once the cloud is gone.
        /// </summary>
        void DrawStartupScreens()
        {
            // Reset the graphics device
            GraphicsDevice.SetRenderTarget( null );
            GraphicsDevice.Clear( Color.Black );

            if (LoadingCloudIsPresent())
            {
                GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
                _loadingCloud.Draw();
                DrawLoadingThreadProgress();
                GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
            }
            else
            {
                _viewVelrotoGamesPresentsPage.DrawGUI( _sprites.LightManager);
            }
        }

        /// <summary>
        /// The cloud stays until the smoothed value reaches 99.9, which the target of 100 only
        /// allows once both counters are at 200.
        /// </summary>
        static bool LoadingCloudIsPresent()
        {
            return _loadingThreadPercentageDamper.CurrentValue<99.9f;   
        }

        #endregion

        #region Initialize subroutines
        /// <summary>
        /// Requests the GUI's fixed back-buffer size, a 24-bit depth buffer and no multisampling;
        /// vsync and fullscreen come from dev settings. With IsFixedTimeStep false, Update runs
        /// once per frame with a variable elapsed time, and that time is what physics and the
        /// loading damper receive.
        /// </summary>
        void CreateAndSetupGraphicsDeviceManager()
        {
            _graphicsDeviceManager = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferFormat = SurfaceFormat.Color,
                PreferredBackBufferWidth = GUIDimensions.WIDTH,
                PreferredBackBufferHeight = GUIDimensions.HEIGHT,
                PreferredDepthStencilFormat = DepthFormat.Depth24,
                PreferMultiSampling = false,
                SynchronizeWithVerticalRetrace = SettingsSingleton.Instance.dev.SynchronizeWithVerticalRetrace,
                IsFullScreen = SettingsSingleton.Instance.dev.IsFullScreenOnPC,
            };
            _graphicsDeviceManager.ApplyChanges();
            IsMouseVisible = true;
            IsFixedTimeStep = false;
        }

        /// <summary>
        /// Only constructs the components; AddGameComponents registers them later. The time ruler
        /// flags set here from settings are overwritten to false by SetGameComponentsReady.
        /// </summary>
        void CreateGameComponents()
        {          
            _inputManager = new GC_InputManager( this );
            _audioManager = new GC_AudioManager( this );
            _cameraManager = new GC_CameraManager( this );
            _entityManager = new GC_EntityManager( this );
            _renderTree = new GC_RenderTree( this, _world );
            _forceFeedbackManager = new GC_ForceFeedbackManager( this );
            _projectileManager = new GC_ProjectileManager( this );
            _environmentManager = new GC_EnvironmentManager( this );

            _context = new SOLLETRO_Context( this, _world, _projectileManager );
            _renderer = new SOLLETRO_DeferredRenderer( this, _groundMiner );
            _sprites = new SOLLETRO_Sprites( this );
            _debugText = new SOLLETRO_DebugText( this );
            _profilerManager = new SOLLETRO_ProfilerManager( this );
            _debugManager = new SOLLETRO_DebugManager( this );
            _timeRuler = new SOLLETRO_TimeRuler( this );
            _timeRuler.Enabled = SettingsSingleton.Instance.Dev.DrawTimeRuler;
            _timeRuler.Visible = SettingsSingleton.Instance.Dev.DrawTimeRuler;
        }

        /// <summary>
        /// Switches the components between the loading and running states. The audio manager and
        /// the sprites' Enabled flag are set true regardless of value, and the time ruler is turned
        /// off regardless.
        /// </summary>
        void SetGameComponentsReady(bool value)
        {
            _inputManager.Enabled = value;
            _cameraManager.Enabled = value;
            _entityManager.Enabled = value;
            _renderTree.Enabled = value;
            _audioManager.Enabled = true;
            _forceFeedbackManager.Enabled = value;
            _projectileManager.Enabled = value;
            _environmentManager.Enabled = value;

            _context.Enabled = value;
            _context.Visible = value;

            _renderer.Enabled = value;
            _renderer.Visible = value;

            _sprites.Enabled = true;
            _sprites.Visible = value;

            _profilerManager.Enabled = value;
            _profilerManager.Visible = value;

            _debugManager.Enabled = value;
            _debugManager.Visible = value;

            _timeRuler.Enabled = false;
            _timeRuler.Visible = false;

            _debugText.Enabled = value;
            _debugText.Visible = value;
        }

        /// <summary>
        /// GamerServicesComponent is added ahead of every game component. The profiler manager,
        /// debug manager and time ruler are added only with the dev profiler setting, and debug
        /// text only with its own setting. SetGameComponentsReady still sets flags on them either
        /// way.
        /// </summary>
        void AddGameComponents()
        {
            Components.Add( new GamerServicesComponent( this ) );
            Components.Add( _inputManager );
            Components.Add( _cameraManager );
            Components.Add( _entityManager );
            Components.Add( _renderTree );
            Components.Add( _audioManager );
            Components.Add( _forceFeedbackManager );
            Components.Add( _projectileManager );
            Components.Add( _environmentManager );

            Components.Add( _context );
            Components.Add( _renderer );
            Components.Add( _sprites );

            if ( SettingsSingleton.Instance.Dev.Profilers )
            {
                Components.Add(_profilerManager);
                Components.Add(_debugManager);
                Components.Add(_timeRuler);
            }

            if( SettingsSingleton.Instance.Dev.DebugText )
            {
                Components.Add(_debugText);
            }
        }

        /// <summary>
        /// Sets gravity and the per-frame step cap, then initializes the collision rules. It also
        /// adds three worker threads to the space's thread manager; each lambda runs on its new
        /// thread and pins it to hardware thread 1, 3 or 5.
        /// </summary>
        void SetupPhysicsSpace()
        {
            _physicsSpace.ForceUpdater.Gravity = GRAVITY;
            _physicsSpace.TimeStepSettings.MaximumTimeStepsPerFrame = MAXIMUM_TIME_STEPS_PER_FRAME;

            // setup collisions rules
            BepuCollisionRules.Initialize();

            // add threads for physics
            _physicsSpace.ThreadManager.AddThread(m => Thread.CurrentThread.SetProcessorAffinity(new[] { 1 }), null);
            _physicsSpace.ThreadManager.AddThread(m => Thread.CurrentThread.SetProcessorAffinity(new[] { 3 }), null);
            _physicsSpace.ThreadManager.AddThread(m => Thread.CurrentThread.SetProcessorAffinity(new[] { 5 }), null);
        }
        #endregion

        #region Utility functions

        /// <summary>
        /// Compares the dev setting with the device manager each frame, so ApplyChanges runs only
        /// when the value has changed.
        /// </summary>
        void CheckForToggleVerticalRetrace()
        {
            if (SettingsSingleton.Instance.Dev.SynchronizeWithVerticalRetrace != _graphicsDeviceManager.SynchronizeWithVerticalRetrace)
            {
                _graphicsDeviceManager.SynchronizeWithVerticalRetrace = SettingsSingleton.Instance.dev.SynchronizeWithVerticalRetrace;
                _graphicsDeviceManager.ApplyChanges();
            }
        }

        void CheckForToggleFullscreen()
        {
        }
        #endregion
    } // class
} // end of namespace
