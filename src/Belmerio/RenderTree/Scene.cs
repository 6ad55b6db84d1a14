/*
 * Keeps the set of entities and searchables near the current officer, updates them each frame and
 * draws the world around that officer. Update rebuilds the active, hostile, non-hostile and
 * searchable lists under a shared lock. It then runs entity and officer updates either inline or
 * in step with a background thread that updates visual effects, and picks the single closest thing
 * the officer can interact with. The draw and queue methods walk the up to four visible
 * hectometers and the active lists, adding counts into CurrentFrame, while ClearModelInstances
 * moves those counts into LastFrame for the debug text and empties the per-model instance arrays
 * filled through AddInstancedModel.
 */
using Microsoft.Xna.Framework;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Engine.Graphics;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Core.Debugging;
using Belmerio.Settings;

namespace Belmerio.RenderTree
{
    public class Scene : ISceneInterface, IDrawWorldInterface
    {
        /// <summary>
        /// Distances are compared squared to avoid square roots; 3 units gives 9, so an offset of
        /// (2, 0, 2), with squared length 8, is within interact range.
        /// </summary>
        private const float INTERACT_DISTANCE_SQUARED = 3f*3f;
        private const float WORLD_ICON_VISIBLE_DISTANCE_SQUARED = 40f*40f;
        /// <summary>
        /// Radius of 100 units (10000 squared) used to choose which entities become active and
        /// which searchables are kept.
        /// </summary>
        private const float RANGE_SQUARED = 100f * 100f;
        private const float SEARCHABLE_YAW_DEGREES_PER_SECOND = 90f;
        private readonly Vector2 SEARCHABLE_TEXTURE_OFFSET_PER_SECOND = new Vector2(-0.2f, 0f);
        private const int MODEL_INSTANCES_DICTIONARY_DEFAULT_SIZE = 8;
        /// <summary>
        /// Capacity of each per-model-type instance array created in AddInstancedModel.
        /// </summary>
        private const int MAXIMUM_INSTANCES_ARRAY_SIZE = 384;
        private const int MAXIMUM_ACTIVE_ENTITIES = 32;

        /// <summary>
        /// Its Value lifts every searchable model vertically in DrawSearchableModelInstances.
        /// </summary>
        private readonly Pulser _searchablePulser = new Pulser(0f, 0.5f, 1f);
        /// <summary>
        /// Filled by SpatialHelper.ComputeVisibleHectometers in Update; entries can be null and
        /// every draw loop skips them.
        /// </summary>
        private readonly Hectometer[] _visibleHectometers = new Hectometer[4];      
        private Vector2 _searchableTextureOffset;
        private float _searchableYaw;

        private Game _game;
        private IBaseEntityInterface _closestInteractiveEntity;
        private float _closestEntityDistanceSquared;
        private List<ISearchableInterface> _searchables { get; set; }
        public IBaseEntityInterface ClosestInteractiveEntityWithinRange
        { 
            // Only entities from NonHostiles are candidates, and the range is checked again
            // against the officer position taken at the last rebuild, so a closest entity more
            // than 3 units away yields null.
            get 
            { 
                if (_closestInteractiveEntity != null && IsWithinInteractRange(_targetPosition, _closestInteractiveEntity.Position))
                    return _closestInteractiveEntity;
                else
                    return null;

            } 
        }
        public ISearchableInterface ClosestSearchableWithinRange
        {
            // Same rule as for entities, but the searchable must also report Full.
            get
            {
                if (_closestSearchable != null && _closestSearchable.Full && IsWithinInteractRange(_targetPosition, _closestSearchable.Position))
                    return _closestSearchable;
                else
                    return null;

            }
        }

        public List<IBaseEntityInterface> NonHostiles
        {
            get;
            private set;
        }

        public List<IBaseEntityInterface> Hostiles
        {
            get;
            private set;
        }

        private ISearchableInterface _closestSearchable;
        private float _closestSearchableDistanceSquared;

        /// <summary>
        /// Officer position captured in RebuildEntityLists; every range test except IsWithinRange
        /// measures from it.
        /// </summary>
        private Vector3 _targetPosition;
        private FrameMetrics CurrentFrame;
        private FrameMetrics LastFrame;
        private World _world;
        /// <summary>
        /// Keyed by eModelType cast to int; entries are created on first use and kept, and only
        /// their contents are flushed each frame.
        /// </summary>
        private Dictionary<int, CountedArray<ModelInstance>> _modelInstances;
        private Thread _sceneThread;
        /// <summary>
        /// Static fields shared with the background thread: the frame time handed over in
        /// MultiThreadedUpdate, and the list of entities within range.
        /// </summary>
        private volatile static float _timeElapsedForUpdateThread;
        private volatile static List<CharacterEntity> _activeEntities;
        /// <summary>
        /// Handshake pair: the worker sets _updateThreadIsReady when idle and waits on
        /// _updateThreadGo, and MultiThreadedUpdate does the reverse. An AutoResetEvent resets
        /// after releasing one waiter, so each Set releases exactly one iteration.
        /// </summary>
        private static volatile EventWaitHandle _updateThreadIsReady = new AutoResetEvent(false);
        private static volatile EventWaitHandle _updateThreadGo = new AutoResetEvent(false);

        public Scene(Game game)
        {
            this._game = game;
        }

        /// <summary>
        /// Must run before Update or any draw, since it creates the lists those methods use; it
        /// also starts the background loop. Marking that thread as background lets the process exit
        /// while the loop is blocked.
        /// </summary>
        public void Initialize(World world)
        {
            this._world = world;
            _activeEntities = new List<CharacterEntity>(MAXIMUM_ACTIVE_ENTITIES);
            _searchables = new List<ISearchableInterface>(16);
            this._modelInstances = new Dictionary<int, CountedArray<ModelInstance>>(MODEL_INSTANCES_DICTIONARY_DEFAULT_SIZE);
            NonHostiles = new List<IBaseEntityInterface>();
            Hostiles = new List<IBaseEntityInterface>();
            
            _sceneThread = new Thread(SceneThreadLoop)
            {
                Name = "SceneThreadLoop",
                IsBackground = true,
            };           
            
            _sceneThread.Start();
        }

        private static bool updateOfficer = true;
        /// <summary>
        /// Guards the entity lists: held while they are rebuilt, while entities are drawn, and
        /// while the worker updates visual effects.
        /// </summary>
        private static readonly object _locker = new object();

        /// <summary>
        /// Lists are rebuilt first, so entity updates, the closest-target search and searchable
        /// updates all use this frame's set. A pause returns before everything, including water and
        /// hectometer work, while other contexts skip only the entity parts and still run the last
        /// four steps.
        /// </summary>
        public void Update(float timeElapsed)
        {
            if (Context.Current == eContext.GAMEPLAY)
            {
                if (SettingsSingleton.Instance.Gameplay.IsPaused) return;

                lock (_locker)
                    RebuildEntityLists();

                // Entity calls run here when the worker thread is in use or when entity updating
                // is switched off. With no worker and UpdateEntities off, entities are still
                // updated here and SingleThreadedUpdate adds nothing for them.
                if (SettingsSingleton.Instance.Dev.UseUpdateThread || !SettingsSingleton.Instance.Dev.UpdateEntities)
                {
                    UpdateActiveEntitiesState(timeElapsed);
                    UpdateActiveEntitiesAnimation(timeElapsed);
                }

                if (SettingsSingleton.Instance.Dev.UseUpdateThread) MultiThreadedUpdate(timeElapsed);
                else SingleThreadedUpdate(timeElapsed);

                UpdateClosestInteractiveEntity();
            }

            EnvironmentalStateHelper.UpdateWater(_world);
            SpatialHelper.ComputeVisibleHectometers(_visibleHectometers, _world.SquareHectometers);
            GlobalAccess.TheSaveBeacon.Update(timeElapsed);
            UpdateSearchables(timeElapsed);
        }

        private static void MultiThreadedUpdate(float timeElapsed)
        { 
            // Blocks until the worker has finished its previous iteration, so the frame time and
            // bone buffers are not changed while it is running.
            _updateThreadIsReady.WaitOne();
            _timeElapsedForUpdateThread = timeElapsed;
            AnimationPlayer.SwapBoneBuffers();
            if (updateOfficer)
            {
                var officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
                officer.Update(timeElapsed);
                officer.UpdateAnimation(timeElapsed);
            }
            // Releases the worker for one pass of visual effects updates, which then runs
            // alongside the rest of this frame.
            _updateThreadGo.Set();
        }

        private static void SingleThreadedUpdate(float timeElapsed)
        {
            if (updateOfficer)
            {
                var officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
                officer.Update(timeElapsed);
                officer.UpdateAnimation(timeElapsed);
            }

            if (SettingsSingleton.Instance.Dev.UpdateEntities)
            {
                // Update skips its own entity calls on this path when UpdateEntities is set, so
                // entities are updated once per frame.
                UpdateActiveEntitiesState(timeElapsed);
                UpdateActiveEntitiesAnimation(timeElapsed);
            }
        }

        private void UpdateSearchables(float timeElapsed)
        {
            foreach (var searchable in _searchables)
            {
                searchable.Update(timeElapsed);
            }
            _searchablePulser.Update(timeElapsed);
            // The offset keeps growing without wrapping; a 0.5 s frame moves it by (-0.1, 0).
            _searchableTextureOffset += SEARCHABLE_TEXTURE_OFFSET_PER_SECOND * timeElapsed;
            // At 90 degrees per second, a 0.5 s frame adds π/4 radians; WrapAngle keeps the result
            // between -π and π.
            _searchableYaw += MathHelper.ToRadians(SEARCHABLE_YAW_DEGREES_PER_SECOND * timeElapsed);
            _searchableYaw = MathHelper.WrapAngle(_searchableYaw);
        }

        private void UpdateClosestInteractiveEntity()
        {
            UpdateClosestEntity(_targetPosition);
            UpdateClosestSearchable(_targetPosition);

            // When both kinds are found only the nearer one is kept, so at most one is offered. On
            // equal distances the entity is dropped: an entity and a searchable both at 4 leave
            // only the searchable.
            if (_closestInteractiveEntity != null && _closestSearchable != null)
            {
                if (_closestEntityDistanceSquared < _closestSearchableDistanceSquared)
                    _closestSearchable = null;
                else
                    _closestInteractiveEntity = null;
            }
        }

        /// <summary>
        /// Linear scan of NonHostiles with no range limit; with an empty list the result stays null
        /// and the distance stays float.MaxValue.
        /// </summary>
        private void UpdateClosestEntity(Vector3 position)
        {
            _closestEntityDistanceSquared = float.MaxValue;
            _closestInteractiveEntity = null;
            float distanceSquared;

            foreach (var entity in NonHostiles)
            {
                distanceSquared = MoreMathHelper.DistanceSquared(position, entity.Position);
                if (distanceSquared < _closestEntityDistanceSquared)
                {
                    _closestEntityDistanceSquared = distanceSquared;
                    _closestInteractiveEntity = entity;
                }
            }
        }

        /// <summary>
        /// Same scan over the searchables kept by the last rebuild.
        /// </summary>
        private void UpdateClosestSearchable(Vector3 position)
        {
            _closestSearchableDistanceSquared = float.MaxValue;
            _closestSearchable = null;
            float distanceSquared;

            foreach (var searchable in _searchables)
            {
                distanceSquared = MoreMathHelper.DistanceSquared(position, searchable.Position);
                if (distanceSquared < _closestSearchableDistanceSquared)
                {
                    _closestSearchableDistanceSquared = distanceSquared;
                    _closestSearchable = searchable;
                }
            }
        }

        /// <summary>
        /// An entity gets a world icon or label only if it has a dialogue or searchable component.
        /// </summary>
        private bool IsInteractive(IBaseEntityInterface entity)
        {
            return entity.HasEntityComponent(typeof(EC_Dialogue)) || entity.HasEntityComponent(typeof(EC_Searchable));
        }


        /// <summary>
        /// Each frame every entity is either woken and listed or put to sleep, based on its
        /// horizontal distance from the officer. The foreach casts each item to CharacterEntity.
        /// </summary>
        private void RebuildEntityLists()
        {
            ClearLists();

            _targetPosition = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position;

            var entities = GlobalAccess.TheEntityManager.AllEntities;
            foreach (CharacterEntity entity in entities)
            { 
                if (IsInVisibleRange(entity.Position))
                {
                    entity.WakeUp();
                    AddEntityToRelevantLists(entity);
                    continue;
                }
                entity.Sleep();
            }

            var searchables = GlobalAccess.TheEntityManager.AllSearchables;

            foreach (var searchable in searchables)
            {
                if (IsInVisibleRange(searchable.Position))
                    _searchables.Add(searchable);
            }
        }

        private void ClearLists()
        {
            _activeEntities.Clear();
            Hostiles.Clear();
            NonHostiles.Clear();
            _searchables.Clear();
        }

        /// <summary>
        /// Height is ignored: a relative offset of (60, 50, 80) has horizontal squared length 3600
        /// + 6400 = 10000, exactly the limit, so it counts as in range.
        /// </summary>
        private bool IsInVisibleRange(Vector3 position)
        {
            var horizontalOffset = position - _targetPosition;
            horizontalOffset.Y = 0f;
            var distanceSquared = horizontalOffset.LengthSquared();

            return (distanceSquared <= RANGE_SQUARED);
        }

        /// <summary>
        /// Every in-range entity becomes active, so it is updated and drawn. Hostile ones also go
        /// into Hostiles, and non-hostile ones go into NonHostiles only when IsInWorld holds.
        /// Entities passing neither test stay active but are never interaction candidates.
        /// </summary>
        private void AddEntityToRelevantLists(CharacterEntity characterEntity)
        {
            _activeEntities.Add(characterEntity);

            if (IsHostile(characterEntity))
            {
                Hostiles.Add(characterEntity);
                return;
            }
            
            if (IsNonHostile(characterEntity) && characterEntity.IsInWorld())
            {
                NonHostiles.Add(characterEntity);
                return;
            }
        }

        /// <summary>
        /// Non-hostile means having health or dialogue, with no hostile component and no officer
        /// component, which keeps the officer out of the interaction candidates.
        /// </summary>
        private static bool IsNonHostile(IBaseEntityInterface baseEntity)
        {
            var isOfficer = baseEntity.HasEntityComponent(typeof(EC_Officer));

            var hasBrain = baseEntity.HasEntityComponent(typeof(EC_Health)) ||
                           baseEntity.HasEntityComponent(typeof(EC_Dialogue));

            return hasBrain && !IsHostile(baseEntity) && !isOfficer ;
        }

        private static bool IsHostile(IBaseEntityInterface baseEntity)
        {
            return baseEntity.HasEntityComponent(typeof(EC_Hostile));
        }

        /// <summary>
        /// 40 units, 1600 squared; measured in 3D, unlike IsInVisibleRange.
        /// </summary>
        private static bool IsWithinWorldIconVisibleRange(Vector3 officerPosition, Vector3 entityPosition)
        {
            var distanceSquared = MoreMathHelper.DistanceSquared(officerPosition, entityPosition);

            if (distanceSquared > WORLD_ICON_VISIBLE_DISTANCE_SQUARED)
                return false;
            return true;
        }

        private static bool IsWithinInteractRange(Vector3 officerPosition, Vector3 entityPosition)
        {
            var distanceSquared = MoreMathHelper.DistanceSquared(officerPosition, entityPosition);

            if (distanceSquared > INTERACT_DISTANCE_SQUARED)
                return false;
            return true;
        }

        /// <summary>
        /// Skipped on the quest screen. CacheData is called on each hectometer before its draw, and
        /// model and triangle counts are summed into CurrentFrame.
        /// </summary>
        public void DrawSingleSidedUberModels()
        {
            GarbageTracer.Begin(Garbage.SceneDraw);

            if (Context.Current != eContext.QuestScreen)
            {
                for (var i = 0; i < _visibleHectometers.Length; i++)
                {
                    if (_visibleHectometers[i] == null) continue;

                    _visibleHectometers[i].CacheData();

                    CurrentFrame.UberModels += _visibleHectometers[i].DrawSingleSidedUberModels();
                    CurrentFrame.UberModelTriangles += _visibleHectometers[i].SingleSidedPrimitiveCount;
                }
            }

            GarbageTracer.End();
        }

        public void QueueModelInstances()
        {
            PIXHelper.BeginEvent("Scene.QueueModelInstances()");
            GarbageTracer.Begin(Garbage.SceneDraw);

            for (var i = 0; i < _visibleHectometers.Length; i++)
            {
                if (_visibleHectometers[i] == null) continue;
                CurrentFrame.InstancedModels += _visibleHectometers[i].QueueModelInstances();
            }

            using (var marker = new ProfileMarker(SOLLETRO_ProfilerManager.drawInstanceModels))
            { 
                // One DrawModels call per model type that has ever been added, each counted as one
                // instanced model however many instances it holds.
                foreach (var pair in _modelInstances)
                {
                    GlobalAccess.TheInstancingHelper.DrawModels((eModelType)pair.Key, pair.Value);
                    CurrentFrame.InstancedModels++;
                }
            }

            GlobalAccess.TheSaveBeacon.DrawModelInstances();

            GarbageTracer.End();
            PIXHelper.EndEvent();
        }

        /// <summary>
        /// Holding the lock keeps RebuildEntityLists from changing _activeEntities while they are
        /// drawn. The deployed team is drawn in every context.
        /// </summary>
        public void DrawModels()
        {
            lock (_locker)
            {
                GlobalAccess.TheEntityManager.DeployedTeam.DrawModels();

                if (Context.Current != eContext.QuestScreen && SettingsSingleton.Instance.Dev.DrawEntities)
                {
                    PIXHelper.BeginEvent("Scene.DrawNPCs()");
                    using (var marker = new ProfileMarker(SOLLETRO_ProfilerManager.drawEntities))
                    { 
                        foreach (var entity in _activeEntities)
                            entity.DrawModels();
                        CurrentFrame.CharacterEntities += _activeEntities.Count;
                    }
                    PIXHelper.EndEvent();
                }
            }
        }

        public void QueueAdditiveLighting()
        {
            PIXHelper.BeginEvent("Scene.QueueAdditiveLighting()");
            GarbageTracer.Begin(Garbage.SceneDraw);

            for (var i = 0; i < _visibleHectometers.Length; i++)
            {
                if (_visibleHectometers[i] == null) continue;
                CurrentFrame.InstancedLights += _visibleHectometers[i].QueueLights();
            }

            if (SettingsSingleton.Instance.Dev.DrawVisualEffects)
                CurrentFrame.InstancedLights += GlobalAccess.TheVisualEffectsManager.QueueLights();

            CurrentFrame.InstancedLights += GlobalAccess.TheSaveBeacon.QueueLights();

            GarbageTracer.End();
            PIXHelper.EndEvent();
        }

        public void QueueNegativeLighting()
        {
        }

        public void DrawParticles()
        {
            GarbageTracer.Begin(Garbage.SceneDraw);

            CurrentFrame.ParticleEffects = GlobalAccess.TheVisualEffectsManager.DrawParticles(_game.GraphicsDevice);

            GarbageTracer.End();
        }

        public void QueueAlphaBlendedModelInstances()
        {
            if (Context.Current != eContext.QuestScreen && SettingsSingleton.Instance.Dev.DrawEntities)
                GlobalAccess.TheEntityManager.DeployedTeam.QueueAlphaBlendedModelInstances();
        }

        /// <summary>
        /// Searchable models are queued here even when entity drawing is off.
        /// </summary>
        public void QueueAdditiveModelInstances()
        {
            if (Context.Current != eContext.QuestScreen)
            {
                if (SettingsSingleton.Instance.Dev.DrawEntities)
                    GlobalAccess.TheEntityManager.DeployedTeam.QueueAdditiveModelInstances();

                DrawSearchableModelInstances();
            }
        }

        public void DrawWorldIcons(IGUI_LightManagerInterface guiLightManager)
        {
            GarbageTracer.Begin(Garbage.SceneDraw);

            if (SettingsSingleton.Instance.Gameplay.IsInMenu) return;

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

            DrawEntityWorldIcons();
            DrawSearchableWorldIcons();

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            GarbageTracer.End();
        }

        /// <summary>
        /// All searchables share one rotation matrix, and only its translation changes, set to each
        /// position raised by the pulser value. At most 16 are queued: the pre-increment makes the
        /// seventeenth break the loop.
        /// </summary>
        private void DrawSearchableModelInstances()
        {
            if (_searchables.Count > 0)
            {
                Searchable.FlushModelQueue();
                var pulseHeight = new Vector3(0f, _searchablePulser.Value, 0f);

                var worldTransform = Matrix.CreateRotationY(_searchableYaw);

                int searchablesDrawn = 0;
                foreach (var searchable in _searchables)
                {
                    if (++searchablesDrawn > 16) break;
                    worldTransform.Translation = searchable.Position + pulseHeight;
                    searchable.AddToModelQueue(ref worldTransform);
                }
                Searchable.DrawAdditiveModelInstanceQueue(_searchableTextureOffset);
            }
        }

        /// <summary>
        /// Only gameplay has debug output; other contexts draw nothing.
        /// </summary>
        public void DrawDebugInformation()
        {
            var currentContext = Context.Current;

            switch (currentContext)
            {
                case eContext.GAMEPLAY:
                    DrawGameplayDebugInformation();
                    break;
            }
        }

        /// <summary>
        /// Reads LastFrame, which ClearModelInstances assigns from CurrentFrame before clearing it.
        /// </summary>
        private void DrawGameplayDebugInformation()
        {
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append("      UberModels: ");
            SOLLETRO_DebugText.LastLine.AppendNumber(LastFrame.UberModels);
            SOLLETRO_DebugText.LastLine.Append(" (");
            SOLLETRO_DebugText.LastLine.AppendNumber(LastFrame.UberModelTriangles);
            SOLLETRO_DebugText.LastLine.Append(" Tris)");

            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append(" InstancedModels: ");
            SOLLETRO_DebugText.LastLine.AppendNumber(LastFrame.InstancedModels);
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append(" InstancedLights: ");
            SOLLETRO_DebugText.LastLine.AppendNumber(LastFrame.InstancedLights);
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append("Particle effects: ");
            SOLLETRO_DebugText.LastLine.AppendNumber(LastFrame.ParticleEffects);
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append("      Characters: ");
            SOLLETRO_DebugText.LastLine.AppendNumber(LastFrame.CharacterEntities);
        }

        #region Threads
        /// <summary>
        /// Runs forever: it signals ready, waits for the main thread's go, then updates visual
        /// effects under the shared lock, using the frame time stored by MultiThreadedUpdate. When
        /// the worker is not used it stays blocked on the go event. SetProcessorAffinity pins it to
        /// processor 4.
        /// </summary>
        private void SceneThreadLoop()
        {
            Thread.CurrentThread.SetProcessorAffinity(new[] { 4 });

            while (true)
            {
                GarbageTracer.Begin(Garbage.SceneUpdate);
                _updateThreadIsReady.Set();

                _updateThreadGo.WaitOne();
                lock (_locker)
                {
                    if (SettingsSingleton.Instance.Dev.UpdateVisualEffects)
                    {
                        GlobalAccess.TheVisualEffectsManager.Update(_timeElapsedForUpdateThread);
                    }
                }

                GarbageTracer.End();
            }
        }
        #endregion

        /// <summary>
        /// Static because it reads the static _activeEntities; it is called on the main thread from
        /// Update or SingleThreadedUpdate.
        /// </summary>
        private static void UpdateActiveEntitiesState(float timeElapsed)
        {
            using (var marker = new ProfileMarker(SOLLETRO_ProfilerManager.updateEntityAI))
            { 
                foreach (var entity in _activeEntities)
                    entity.Update(timeElapsed);
            }
        }

        private static void UpdateActiveEntitiesAnimation(float timeElapsed)
        {
            foreach (var entity in _activeEntities)
                entity.UpdateAnimation(timeElapsed);
        }

        /// <summary>
        /// Within 40 units an interactive entity shows its world icon; the closest one, if within 3
        /// units, shows its label instead.
        /// </summary>
        private void DrawEntityWorldIcons()
        {
            foreach (var entity in _activeEntities)
            {
                if (IsInteractive(entity) && IsWithinWorldIconVisibleRange(_targetPosition, entity.Position))
                {
                    if (entity == _closestInteractiveEntity && IsWithinInteractRange(_targetPosition, entity.Position))
                        entity.Label.Draw(entity.GetDrawPosition());
                    else
                        entity.WorldIcon.Draw(entity.GetDrawPosition());
                }
            }
        }

        /// <summary>
        /// Only the closest searchable within 3 units draws anything, and what it draws is its
        /// label.
        /// </summary>
        private void DrawSearchableWorldIcons()
        {
            foreach (var searchable in _searchables)
            {
                if (searchable == _closestSearchable && IsWithinInteractRange(_targetPosition, searchable.Position))
                {
                    searchable.DrawLabel();
                }
            }
        }

        /// <summary>
        /// Lazily creates a 384-slot array for a new model type, then appends to it; the arrays are
        /// drawn in QueueModelInstances and emptied in ClearModelInstances.
        /// </summary>
        public void AddInstancedModel(eModelType model, Matrix worldTransform)
        {
            if (!_modelInstances.ContainsKey((int)model))
                _modelInstances.Add((int)model, new CountedArray<ModelInstance>(MAXIMUM_INSTANCES_ARRAY_SIZE));

            _modelInstances[(int)model].PlaceAtEnd(new ModelInstance(worldTransform));
        }

        /// <summary>
        /// Expected once per frame before instances are added again; the dictionary keys survive,
        /// so later frames reuse the arrays.
        /// </summary>
        public void ClearModelInstances()
        {
            LastFrame = CurrentFrame;
            CurrentFrame.Clear();

            foreach (var countedArray in _modelInstances.Values)
                countedArray.Flush();
        }

        /// <summary>
        /// Unlike IsInVisibleRange, this static check uses full 3D distance and reads the officer
        /// position directly rather than the cached one.
        /// </summary>
        public static bool IsWithinRange(Vector3 position)
        {
            var distanceSquared = (position - GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position).LengthSquared();

            if (distanceSquared > RANGE_SQUARED)
                return false;
            return true;
        }

    }
}
