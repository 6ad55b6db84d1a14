/*
 * Blends a stack of local animation players into one skeleton pose and turns it into skinning
 * matrices for drawing. StartClip adds clips per layer, either taking a player from the pool or
 * reusing the oldest player of a full layer. AddPlayer keeps the list sorted by ascending layer,
 * so lower layers are blended first. Each Update culls against the camera, advances every player
 * and prunes finished or fully covered ones, then rebuilds the local pose, the hierarchical world
 * pose and the skinning matrices in that order. Skinning results go into one of two buffers chosen
 * by a static index that all instances share and that SwapBoneBuffers flips between update and
 * draw.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Belmerio.Core;



namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// The animation player is in charge of decoding bone position
    /// matrices from an animation clip.
    /// </summary>
    public class AnimationPlayer
    {
        /// <summary>
        /// Three layers of four players gives 12, the size both player lists are created with.
        /// </summary>
        const int MAXIMUM_LAYERS = 3;
        public const int MAXIMUM_PLAYERS_PER_LAYER = 4;
        public const int MAXIMUM_LOCAL_ANIMATION_PLAYERS = MAXIMUM_PLAYERS_PER_LAYER
            * MAXIMUM_LAYERS;

        /// <summary>
        /// Radius of the sphere around the root translation, used by both culling tests in Update.
        /// </summary>
        public const float FRUSTUM_CULLING_CHARACTER_SPHERE_RADIUS = 2;

        /// <summary>
        /// Fade-in time in seconds that StartClip gives every newly started clip, one sixth of a
        /// second, or 10 frames at 60 per second.
        /// </summary>
        public static float FAST_BLEND_TIME = 0.16666666666666666f;
        public static float SLOW_BLEND_TIME = 0.20000002f;

        /// <summary>
        /// Guards the flip of the shared buffer index in SwapBoneBuffers.
        /// </summary>
        static readonly object _locker = new object();

        /// <summary>
        /// Written by every Update: false when a culling test rejects the character, otherwise
        /// true; with ShouldTestVisibility off it is set to true each time.
        /// </summary>
        public bool IsVisible;
        /// <summary>
        /// When false, GetUpdateBones and GetDrawBones both return the first buffer, so writing and
        /// reading share one array.
        /// </summary>
        public bool DoubleBufferBones = true;
        public bool ShouldTestVisibility = true;

        public AnimationPose CurrentLocalPose;
        public AnimationPose CurrentWorldPose;

        /// <summary>
        /// When set, Update premultiplies the local matrix of LocalAdjustmentBoneIndex by
        /// LocalAdjustmentPreTransform after blending, so the adjustment comes before that bone's
        /// own local transform; it is applied only on updates where the pose changed.
        /// </summary>
        public bool ApplyLocalAdjustment;
        public Matrix LocalAdjustmentPreTransform;
        public int LocalAdjustmentBoneIndex;

        /// <summary>
        /// Root transform used for the last world pose; comparing against it lets Update skip the
        /// world and skin passes when neither the pose nor the root moved.
        /// </summary>
        Matrix _previousRootTransform = Matrix.Identity;
        readonly SkinningData _skinningData;
        readonly LocalAnimationPlayerPool _localAnimationPlayerPool;
        /// <summary>
        /// Finished players collected during one UpdatePlayers pass and released after its loop, so
        /// the list is not shortened while it is walked by index.
        /// </summary>
        readonly List<LocalAnimationPlayer> _playersToRemove
            = new List<LocalAnimationPlayer>(MAXIMUM_LOCAL_ANIMATION_PLAYERS);
        /// <summary>
        /// Active players in ascending layer order, newer players last within a layer;
        /// UpdateLocalPose blends them in this order.
        /// </summary>
        readonly List<LocalAnimationPlayer> _localAnimationPlayers
            = new List<LocalAnimationPlayer>(
                MAXIMUM_LOCAL_ANIMATION_PLAYERS);

        /// <summary>
        /// Two skinning buffers, one written by Update and one read for drawing, picked by
        /// _updateBonesIndex.
        /// </summary>
        volatile Matrix[] _resultBones0;
        volatile Matrix[] _resultBones1;

        /// <summary>
        /// Static, so one SwapBoneBuffers call flips the buffer roles of every AnimationPlayer at
        /// once.
        /// </summary>
        static volatile int _updateBonesIndex;

        /// <summary>
        /// Per-layer player limit checked by StartClip; SetMaximumPlayersPerLayer caps it at
        /// MAXIMUM_PLAYERS_PER_LAYER.
        /// </summary>
        int _maximumPlayersPerLayer = 2;



        //====================



        /// <summary>
        /// Constructs a new animation player.
        /// </summary>
        public AnimationPlayer(SkinningData skinningData,
                               LocalAnimationPlayerPool
                                  localAnimationPlayerPool)
        {
            if (skinningData == null)
                throw new ArgumentNullException("skinningData");

            _skinningData = skinningData;
            _localAnimationPlayerPool = localAnimationPlayerPool;

            // Both poses and both bone buffers are sized from the skeleton hierarchy, one entry
            // per bone.
            CurrentLocalPose = new AnimationPose(
                skinningData.SkeletonHierarchy);
            CurrentWorldPose = new AnimationPose(
                skinningData.SkeletonHierarchy);

            _resultBones0 = new Matrix[skinningData.SkeletonHierarchy.Length];
            _resultBones1 = new Matrix[skinningData.SkeletonHierarchy.Length];
        } // AnimationPlayer()



        /// <summary>
        /// Returns null and changes nothing when the newest player on the layer already plays this
        /// clip, so calling it every frame with the same clip does not restart it. Otherwise the
        /// player starts from the bind pose, fades in over FAST_BLEND_TIME and goes after the
        /// layer's existing players. A rootBone of -1 makes UpdateLocalPose blend through boneList
        /// instead.
        /// </summary>
        public LocalAnimationPlayer StartClip(
            AnimationClip clip,
            AnimationPlaybackStyle style,
            int layer,
            int rootBone,
            int[] boneList)
        {
            LocalAnimationPlayer lastPlayer = LastPlayer(layer);

            bool animationHasChanged = lastPlayer == null
                                       || lastPlayer.Clip != clip;

            if (!animationHasChanged)
                return null;

            LocalAnimationPlayer newPlayer;

            // If there are too many players for this layer,
            // deallocate the first one for that layer and allow the
            // client to reuse it.
            if (CountPlayers(layer) >= _maximumPlayersPerLayer)
            {
                // The oldest player on the layer leaves the list and is restarted as the new clip
                // instead of going back to the pool. Example: with a limit of 2 and players A then
                // B on layer 1, starting C reuses A's object and leaves B, C.
                newPlayer = FirstPlayer(layer);
                _localAnimationPlayers.Remove(newPlayer);
            }
            else
            {
                newPlayer = _localAnimationPlayerPool.Allocate();
            }

            newPlayer.StartClip(clip, style, layer, rootBone, boneList);
            newPlayer.FadeIn(TimeSpan.FromSeconds(FAST_BLEND_TIME));

            AddPlayer(newPlayer);
            return newPlayer;
        } // StartClip()



        /// <summary>
        /// Overload that blends from a root bone and passes no bone list.
        /// </summary>
        public LocalAnimationPlayer StartClip(AnimationClip clip,
                                              AnimationPlaybackStyle style,
                                              int layer,
                                              int rootBone)
        {
            return this.StartClip(clip, style, layer, rootBone, null);
        } // StartClip()



        /// <summary>
        /// Overload with rootBone -1, which makes UpdateLocalPose blend through boneList.
        /// </summary>
        public LocalAnimationPlayer StartClip(AnimationClip clip,
            AnimationPlaybackStyle style,
            int layer,
            int[] boneList)
        {
            return this.StartClip(clip, style, layer, -1, boneList);
        } // StartClip()



        /// <summary>
        /// Releases every player on the layer that plays this clip and returns whether any matched.
        /// The index advances only when nothing was removed, because a removal shifts the next
        /// player into slot i.
        /// </summary>
        public bool StopClip(AnimationClip clip, int layer)
        {
            bool wasStopped = false;

            int i = 0;

            while (i < _localAnimationPlayers.Count)
            {
                if (_localAnimationPlayers[i].Clip == clip
                    && _localAnimationPlayers[i].Layer == layer)
                {
                    _localAnimationPlayerPool.Deallocate(
                        _localAnimationPlayers[i]);
                    _localAnimationPlayers.Remove(_localAnimationPlayers[i]);
                    wasStopped = true;
                }
                else
                {
                    i++;
                }
            }

            return wasStopped;
        } // StopClip()



        /// <summary>
        /// Returns every active player to the pool and empties both lists.
        /// </summary>
        public void StopAll()
        {
            foreach (LocalAnimationPlayer localAnimationPlayer in
                _localAnimationPlayers)
            {
                _localAnimationPlayerPool.Deallocate(localAnimationPlayer);
            }
            _localAnimationPlayers.Clear();
            _playersToRemove.Clear();
        }



        /// <summary>
        /// The client should call SwapBoneBuffers() after all threads are done calling AnimationPlayer.Update()
        /// but before GetDrawBones() gets called.
        /// </summary>
        public void Update(float timeElapsed,
                           bool relativeToCurrentTime,
                           Matrix rootTransform,
                           float speedScale)
        {
            // Culling happens before any player advances, so a culled character's clips stay
            // frozen this update and its bones keep their last values.
            if (ShouldTestVisibility)
            {
                IsVisible = false;

                CameraData cameraData = GlobalAccess.TheCamera.GetData();

                // Rejects a sphere lying wholly behind the camera plane. Example: with Forward
                // (0,0,-1) and the root 5 units behind the camera, the dot product is -5, below
                // -2, so Update returns.
                if (Vector3.Dot(rootTransform.Translation - cameraData.Position,
                    cameraData.Forward) < -FRUSTUM_CULLING_CHARACTER_SPHERE_RADIUS)
                    return;

                BoundingSphere boundingSphere = new BoundingSphere(
                    rootTransform.Translation,
                    FRUSTUM_CULLING_CHARACTER_SPHERE_RADIUS);

                // Only a sphere fully outside the frustum is culled; partly visible characters are
                // kept.
                if (cameraData.ViewFrustum.Contains(boundingSphere)
                    == ContainmentType.Disjoint)
                    return;
            }

            IsVisible = true;

            // False when no player's time moved, including when there are no players, which leaves
            // the local pose from the previous update.
            bool poseHasChanged = UpdatePlayers(
                timeElapsed,
                relativeToCurrentTime,
                speedScale);

            if (poseHasChanged)
            {
                UpdateLocalPose();

                if (ApplyLocalAdjustment)
                {
                    CurrentLocalPose.Bones[LocalAdjustmentBoneIndex] =
                        LocalAdjustmentPreTransform *
                        CurrentLocalPose.Bones[LocalAdjustmentBoneIndex];
                }
            }

            // Matrix equality is exact, so any change to the root, however small, rebuilds the
            // world pose.
            bool rootTransformHasChanged = rootTransform !=
                                           _previousRootTransform;

            // The world pose depends on the local pose and the root, and the skin pose depends on
            // the world pose, so both are rebuilt when either input changes; otherwise the current
            // update buffer is not written this update.
            if (poseHasChanged || rootTransformHasChanged)
            {
                UpdateWorldPose(rootTransform);
                UpdateSkinPose();

                _previousRootTransform = rootTransform;
            }
        } // Update()



        /// <summary>
        /// Updates all the local animation players (stored in _localAnimationPlayers)
        /// and returns true if any of them were actually updated (ie. playing).
        /// </summary>
        /// <param name="speedScale">Physics-based scaling of movement.</param>
        public bool UpdatePlayers(float timeElapsed,
                                  bool relativeToCurrentTime,
                                  float speedScale)
        {
            bool hasUpdated = false;

            LocalAnimationPlayer lastFullyWeightedPlayer = null;
            // Read once; players are only removed after the loop, so the count stays valid
            // throughout it.
            int playerCount = _localAnimationPlayers.Count;


            // This means UpdateLocalPose() should not be performed.
            if (playerCount == 0)
            {
                return false;
            }

            for (int i = 0; i < playerCount; i++)
            {
                LocalAnimationPlayer player = _localAnimationPlayers[i];
                float playerPlaybackSpeed = player.Clip.PlaybackSpeed;

                // Elapsed seconds are scaled by the clip's playback speed and truncated to whole
                // milliseconds. Example: 0.0166 s at speed 1.5 is 24.9 ms, stored as 24 ms.
                TimeSpan playbackTime = new TimeSpan(0, 0, 0, 0, (int)(timeElapsed * playerPlaybackSpeed * 1000));
                TimeSpan speedScaledPlaybackTime = new TimeSpan(0, 0, 0, 0, (int)(timeElapsed * playerPlaybackSpeed * speedScale * 1000));

                // Locomotion clips are also scaled by speedScale; at 0.5 a walk cycle plays at
                // half its rate.
                if (player.Clip.IsLocomotion)
                {
                    // The player's Update is called before the ||, so every player advances even
                    // when hasUpdated is already true.
                    hasUpdated = player.Update(ref speedScaledPlaybackTime, relativeToCurrentTime) || hasUpdated;
                }
                else
                {
                    hasUpdated = player.Update(ref playbackTime, relativeToCurrentTime) || hasUpdated;
                }

                // This player animation is no longer being used.
                // It will be release back to the pool later.
                if (!player.IsPlaying)
                {
                    _playersToRemove.Add(player);
                }
                else if (lastFullyWeightedPlayer == null
                         && player.Weight >= 1.0f
                         && player.RootBone == 0)
                {
                    // This animation overwrites everything (entire-body
                    // animation). So it is safe to release all animation
                    // players that come before it because their effect
                    // would be nullified by this one anyway.
                    lastFullyWeightedPlayer = player;
                }
            }



            // Finished players are released here, after the loop that indexes up to the count read
            // before it.
            if (_playersToRemove.Count > 0)
            {
                foreach (LocalAnimationPlayer localAnimationPlayer in
                    _playersToRemove)
                {
                    _localAnimationPlayerPool.Deallocate(localAnimationPlayer);
                    _localAnimationPlayers.Remove(localAnimationPlayer);
                }
                _playersToRemove.Clear();
            }



            if (lastFullyWeightedPlayer != null)
            {
                // Find the animation players that come before the last
                // fully weighted player and deallocate them.
                int lastFullyWeightedIndex =
                    _localAnimationPlayers.IndexOf(lastFullyWeightedPlayer);

                // IndexOf runs after finished players were removed, so it counts only survivors.
                // Example: with [A, B, C] and C full-body, the index is 2, A and B are released
                // and [C] remains.
                if (lastFullyWeightedIndex > 0)
                {
                    for (int i = 0; i < lastFullyWeightedIndex; i++)
                    {
                        _localAnimationPlayerPool.Deallocate(
                            _localAnimationPlayers[i]);
                    }
                    _localAnimationPlayers.RemoveRange(0,
                        lastFullyWeightedIndex);
                }
            }



            return hasUpdated;
        } // UpdatePlayers()



        /// <summary>
        /// Matrix from the last world pose rebuild, root transform included; a culled update does
        /// not refresh it.
        /// </summary>
        public Matrix GetWorldBoneTransform(int boneIndex)
        {
            return CurrentWorldPose.Bones[boneIndex];
        } // GetWorldBoneTransform()



        /// <summary>
        /// Call once per frame after every Update and before GetDrawBones; the index alternates 0,
        /// 1, 0 for all instances together.
        /// </summary>
        public static void SwapBoneBuffers()
        {
            lock (_locker)
            {
                _updateBonesIndex = (_updateBonesIndex + 1) % 2;
            }
        } // SwapBoneBuffers()



        /// <summary>
        /// At index 0, updates go to the first buffer and drawing reads the second; after a swap
        /// the roles reverse, so the buffer just written becomes the draw buffer.
        /// </summary>
        public Matrix[] GetUpdateBones()
        {
            if (DoubleBufferBones)
            {
                return _updateBonesIndex == 0 ? _resultBones0 : _resultBones1;
            }
            else
            {
                return _resultBones0;
            }
        } // GetUpdateBones()



        /// <summary>
        /// Always the buffer opposite to GetUpdateBones while double buffering is on.
        /// </summary>
        public Matrix[] GetDrawBones()
        {
            if (DoubleBufferBones)
            {
                return _updateBonesIndex == 0 ? _resultBones1 : _resultBones0;
            }
            else
            {
                return _resultBones0;
            }
        } // GetDrawBones()

        

        /// <summary>
        /// Larger values are capped; for example, 10 becomes 4.
        /// </summary>
        public void SetMaximumPlayersPerLayer(int maximumPlayersPerLayer)
        {
            _maximumPlayersPerLayer = Math.Min(maximumPlayersPerLayer,
                MAXIMUM_PLAYERS_PER_LAYER);
        } // SetMaximumPlayersPerLayer()

    
        
        //====================
        #region private
        //--------------------



        /// <summary>
        /// Combines the current poses of all local animation players into
        /// the current local pose, each blended in by its weight.
        /// </summary>
        void UpdateLocalPose()
        {
            int numberOfPlayers = _localAnimationPlayers.Count;

            if (numberOfPlayers > 0)
            {
                // Copy the first player's animation, then blend in
                // each subsequent animation (if any) by a weighted amount.
                CurrentLocalPose.CopyFrom(_localAnimationPlayers[0].CurrentPose);

                // Blending follows list order, so higher layers come last and override lower ones
                // in proportion to their weight. A RootBone of -1 marks a player started with a
                // bone list, and that list limits the blend; any other value selects the root-bone
                // form.
                for (int i = 1; i < numberOfPlayers; i++)
                {
                    if (_localAnimationPlayers[i].RootBone == -1)
                    {
                        CurrentLocalPose.BlendToLowQuality(
                            _localAnimationPlayers[i].CurrentPose,
                            _localAnimationPlayers[i].Weight,
                            _localAnimationPlayers[i].BoneList);
                    }
                    else
                    {
                        CurrentLocalPose.BlendToLowQuality(
                            _localAnimationPlayers[i].CurrentPose,
                            _localAnimationPlayers[i].Weight,
                            _localAnimationPlayers[i].RootBone);
                    }
                }
            }
        } // UpdateLocalPose()



        /// <summary>
        /// The root's world matrix is its local matrix times rootTransform, and each child's is its
        /// local matrix times its parent's world matrix, in XNA row-vector order with local applied
        /// first.
        /// </summary>
        void UpdateWorldPose(Matrix rootTransform)
        {
            // Root.
            Matrix.Multiply(ref CurrentLocalPose.Bones[0],
                            ref rootTransform,
                            out CurrentWorldPose.Bones[0]);

            // Children.
            for (int bone = 1; bone < CurrentWorldPose.BoneCount; bone++)
            {
                // Relies on each parent index being lower than its child's, so the parent's world
                // matrix is already computed in this pass.
                int parentBone = _skinningData.SkeletonHierarchy[bone];

                Matrix.Multiply(ref CurrentLocalPose.Bones[bone],
                                ref CurrentWorldPose.Bones[parentBone],
                                out CurrentWorldPose.Bones[bone]);
            }
        } // UpdateWorldPose()



        /// <summary>
        /// Skinning matrices are inverse bind pose times world matrix and are written only into the
        /// current update buffer, leaving the draw buffer to the renderer.
        /// </summary>
        void UpdateSkinPose()
        {
            Matrix[] resultBones = GetUpdateBones();

            for (int i = 0; i < resultBones.Length; i++)
            {
                Matrix.Multiply(ref _skinningData.InverseBindPose[i],
                                ref CurrentWorldPose.Bones[i],
                                out resultBones[i]);
            }
        } // UpdateSkinPose()



        /// <summary>
        /// Newest player on the layer playing this clip, found by scanning from the end, where
        /// AddPlayer puts newer players.
        /// </summary>
        LocalAnimationPlayer LastPlayer(AnimationClip clip, int layer)
        {
            int playerCount = _localAnimationPlayers.Count;

            for (int i = playerCount - 1; i >= 0; i--)
            {
                LocalAnimationPlayer player = _localAnimationPlayers[i];

                if (player.Clip == clip && player.Layer == layer)
                {
                    return player;
                }
            }

            return null;
        } // LastPlayer()



        /// <summary>
        /// Newest player on the layer; StartClip compares its clip to tell whether the requested
        /// clip is already running.
        /// </summary>
        LocalAnimationPlayer LastPlayer(int layer)
        {
            int playerCount = _localAnimationPlayers.Count;

            for (int i = playerCount - 1; i >= 0; i--)
            {
                LocalAnimationPlayer player = _localAnimationPlayers[i];

                if (player.Layer == layer)
                {
                    return player;
                }
            }

            return null;
        } // LastPlayer()



        /// <summary>
        /// Oldest player on the layer playing this clip, the first match in list order.
        /// </summary>
        LocalAnimationPlayer FirstPlayer(AnimationClip clip, int layer)
        {
            int playerCount = _localAnimationPlayers.Count;

            foreach (LocalAnimationPlayer player in _localAnimationPlayers)
            {
                if (player.Clip == clip && player.Layer == layer)
                {
                    return player;
                }
            }

            return null;
        } // FirstPlayer()



        /// <summary>
        /// Oldest player on the layer, which StartClip reuses when the layer is full.
        /// </summary>
        LocalAnimationPlayer FirstPlayer(int layer)
        {
            int playerCount = _localAnimationPlayers.Count;

            foreach (LocalAnimationPlayer player in _localAnimationPlayers)
            {
                if (player.Layer == layer)
                {
                    return player;
                }
            }

            return null;
        } // FirstPlayer()



        /// <summary>
        /// Number of players on the layer that play the given clip.
        /// </summary>
        int CountPlayers(AnimationClip clip, int layer)
        {
            int count = 0;

            foreach (LocalAnimationPlayer player in _localAnimationPlayers)
            {
                if (player.Clip == clip && player.Layer == layer)
                {
                    count++;
                }
            }

            return count;
        } // CountPlayers()



        /// <summary>
        /// Number of players on the layer, compared against _maximumPlayersPerLayer by StartClip.
        /// </summary>
        int CountPlayers(int layer)
        {
            int count = 0;

            foreach (LocalAnimationPlayer player in _localAnimationPlayers)
            {
                if (player.Layer == layer)
                {
                    count++;
                }
            }

            return count;
        } // CountPlayers()



        /// <summary>
        /// Inserts after the last player whose layer is less than or equal to the new one, keeping
        /// layers ascending with newer players last. Example: layers [0, 0, 1, 2] plus a layer-1
        /// player stop at index 2 and insert at 3, giving [0, 0, 1, 1, 2].
        /// </summary>
        void AddPlayer(LocalAnimationPlayer playerToAdd)
        {
            int playerCount = _localAnimationPlayers.Count;

            for (int i = playerCount - 1; i >= 0; i--)
            {
                if (_localAnimationPlayers[i].Layer <= playerToAdd.Layer)
                {
                    _localAnimationPlayers.Insert(i + 1, playerToAdd);
                    return;
                }
            }
            
            // Reached when the list is empty or every player has a higher layer; the player is
            // then inserted at the front.
            _localAnimationPlayers.Insert(0, playerToAdd);
        } // AddPlayer()

        

        //--------------------
        #endregion
    } // AnimationPlayer

} // namespace
