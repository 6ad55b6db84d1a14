/*
 * Plays one animation clip over a skeleton. Each Update moves the clip time, consumes keyframes up
 * to that time and writes bone matrices into CurrentPose. With frame interpolation, it keeps for
 * each bone the latest keyframe reached and the next keyframe for the same bone, and blends
 * between the two. A weight rises from 0 after FadeIn and falls near the end of a clip with a
 * fade-out duration; AnimationPlayer reads the weight and pose to blend players. StartClip must
 * come before Update and rewinds the player to the bind pose.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Belmerio;
using Belmerio.Core;



namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// Controls playback of a skeletal animation.
    /// </summary>
    public class LocalAnimationPlayer
    {
        /// <summary>
        /// Read by AnimationPlayer; a bone with no keyframe reached yet keeps the bind pose copied
        /// in StartClip.
        /// </summary>
        public AnimationPose CurrentPose;

        int _layer;
        int _rootBone;
        int[] _boneList;

        /// <summary>
        /// Blend weight in the 0 to 1 range, set by the fade-in and fade-out steps.
        /// </summary>
        float _weight = 1f;
        bool _frameInterpolation = true;

        bool _isFadingIn;
        TimeSpan _fadingElapsed;
        TimeSpan _fadingDuration;

        bool _isPlaying;
        AnimationClip _currentClip;
        TimeSpan _currentTime;
        /// <summary>
        /// Index of the next unread entry in the clip's keyframe list; keyframes are consumed in
        /// list order, which assumes they are sorted by time.
        /// </summary>
        int _currentKeyframe;
        /// <summary>
        /// Per bone, the most recent keyframe reached and the next keyframe for that bone; filled
        /// only when interpolating.
        /// </summary>
        readonly Keyframe[] _currentBoneKeyframes;
        readonly Keyframe[] _nextBoneKeyframes;
        AnimationPlaybackStyle _playbackStyle = AnimationPlaybackStyle.Loop;

        readonly SkinningData _skinningData;



        //====================



        /// <summary>
        /// Constructs a new animation player.
        /// </summary>
        public LocalAnimationPlayer(SkinningData skinningData)
        {
            if (skinningData == null)
                throw new ArgumentNullException("skinningData");

            _skinningData = skinningData;

            CurrentPose = new AnimationPose(skinningData.SkeletonHierarchy);

            _currentBoneKeyframes = new Keyframe[CurrentPose.BoneCount];
            _nextBoneKeyframes = new Keyframe[CurrentPose.BoneCount];
        } // LocalAnimationPlayer()



        public AnimationClip Clip
        {
            get
            {
                return _currentClip;
            }
        } // Clip



        public TimeSpan CurrentTime
        {
            get
            {
                return _currentTime;
            }
        } // CurrentTime



        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
        } // IsPlaying



        public bool IsLooping
        {
            get
            {
                return _playbackStyle == AnimationPlaybackStyle.Loop;
            }
        } // IsLooping



        public float Weight
        {
            get
            {
                return _weight;
            }
        } // Weight



        public int Layer
        {
            get
            {
                return _layer;
            }
        } // Layer



        public int RootBone
        {
            get
            {
                return _rootBone;
            }
        } // RootBone



        public int[] BoneList
        {
            get
            {
                return _boneList;
            }
        } // BoneList

        

        /// <summary>
        /// Starts decoding the specified animation clip.
        /// </summary>
        public void StartClip(AnimationClip clip,
            AnimationPlaybackStyle style,
            int layer,
            int rootBone,
            int[] boneList)
        {
            if (clip == null)
                throw new ArgumentNullException("null clip");

            _isPlaying = true;
            _playbackStyle = style;
            _layer = layer;
            _rootBone = rootBone;
            _boneList = boneList;
            _currentClip = clip;
            _currentTime = TimeSpan.Zero;
            _currentKeyframe = 0;
            
            // Clears per-bone keyframes so that no bone interpolates from the previous clip's
            // data.
            for (int i = 0; i < CurrentPose.BoneCount; i++)
            {
                _currentBoneKeyframes[i] = null;
                _nextBoneKeyframes[i] = null;
            }

            CurrentPose.CopyFrom(_skinningData.BindPose);
        } // StartClip()



        /// <summary>
        /// Starts the weight at 0; ApplyFadeIn raises it by the time that passes until it reaches 1
        /// after duration.
        /// </summary>
        public void FadeIn(TimeSpan duration)
        {
            _fadingDuration = duration;
            _fadingElapsed = TimeSpan.Zero;
            _weight = 0;
            _isFadingIn = true;
        } // FadeIn()



        /// <summary>
        /// Advances the current animation position.
        /// </summary>
        public bool Update(ref TimeSpan time, bool relativeToCurrentTime)
        {
            if (!_isPlaying)
            {
                return false;
            }

            if (_currentClip == null)
                throw new InvalidOperationException(
                    "AnimationPlayer.Update was called before StartClip");

            // Fading runs first, while time is still the raw delta and _currentTime is still the
            // previous position.
            ApplyFading(ref time, relativeToCurrentTime);

            if (relativeToCurrentTime)
            {
                time += _currentTime;

                // Example: a 2 s clip at 1.9 s advanced by 0.3 s reaches 2.2 s; Clamp holds it at
                // 2.0 s, and any other style wraps it to 0.2 s.
                if (time >= _currentClip.Duration)
                {
                    if (_playbackStyle == AnimationPlaybackStyle.Clamp)
                    {
                        time = _currentClip.Duration;
                    }
                    else
                    {
                        // If we reached the end, loop back to the start.
                        while (time >= _currentClip.Duration)
                        {
                            time -= _currentClip.Duration;
                        }
                    }
                }
            }

            // Relative times were already brought into range, so only absolute times can fail
            // here.
            if ((time < TimeSpan.Zero) || (time > _currentClip.Duration))
                throw new ArgumentOutOfRangeException("time");

            // If the new time would be before the current time, we need
            // to go back to the start of the clip.
            if (time < _currentTime)
            {
                // A wrapped time lands here: keyframe reading restarts from the first entry over
                // the bind pose. Only Loop carries on; other styles stop, so a non-looping,
                // non-clamped clip ends at its first wrap.
                _currentKeyframe = 0;
                _skinningData.BindPose.CopyTo(
                    CurrentPose.Bones, 0);

                if (!IsLooping)
                {
                    _isPlaying = false;
                    return false;
                }
            }

            // A clamped clip held at its end lands here on every later update and reports no
            // change.
            if (time == _currentTime)
            {
                return false;
            }

            _currentTime = time;

            IList<Keyframe> keyframes = _currentClip.Keyframes;
            int keyframeCount = keyframes.Count;


            // Read keyframe matrices.
            while (_currentKeyframe < keyframeCount)
            {
                Keyframe currentKeyframe = keyframes[_currentKeyframe];

                // Stop when we've read up to the current time position.
                if (currentKeyframe.Time > (float)_currentTime.TotalSeconds)
                {
                    break;
                }

                if (!_frameInterpolation)
                {
                    // directly set bone matrices with frame interpolation off
                    currentKeyframe.ComputeTransform(
                        out CurrentPose.Bones[currentKeyframe.Bone]);
                }
                else
                {
                    // worry about frame interpolation on
                    _currentBoneKeyframes[currentKeyframe.Bone] = currentKeyframe;
                    // The next keyframe for this bone, which NextKeyframe may take from the start
                    // of the clip when looping.
                    _nextBoneKeyframes[currentKeyframe.Bone] = NextKeyframe(_currentKeyframe);
                }

                _currentKeyframe++;
            }

            // A bone lacking either keyframe keeps its previous matrix.
            if (_frameInterpolation)
            {
                for (int i = 0; i < CurrentPose.BoneCount; i++)
                {
                    Keyframe currentKeyframe = _currentBoneKeyframes[i];
                    Keyframe nextKeyframe = _nextBoneKeyframes[i];

                    if (currentKeyframe != null && nextKeyframe != null)
                    {
                        float nextTime = nextKeyframe.Time;
                        if (nextTime < currentKeyframe.Time)
                            nextTime += (float)_currentClip.Duration.TotalSeconds;
                        // Example: keyframes at 0.5 s and 0.7 s with the time at 0.55 s give 0.05
                        // / 0.2 = 0.25; a wrapped pair at 1.9 s and 0.1 s in a 2 s clip uses 2.1 s
                        // as the next time.
                        float interpolationAmount = (float)((_currentTime.TotalSeconds - currentKeyframe.Time) / (nextTime - currentKeyframe.Time));
                        // Capped at 1 so a bone never passes its next keyframe. A wrapped next
                        // keyframe is shifted by the clip duration so the amount stays positive.
                        interpolationAmount = Math.Min(interpolationAmount, 1.0f);
                            Keyframe.ComputeTransform(ref currentKeyframe, ref nextKeyframe, interpolationAmount, out CurrentPose.Bones[i]);
                    }
                }
            }

            return true;
        } // Update()



        /// <summary>
        /// Fade-out is tested against the position from before this update, so it begins one update
        /// after the threshold is crossed, and it ends any fade-in still running.
        /// </summary>
        void ApplyFading(ref TimeSpan time, bool relativeToCurrentTime)
        {
            if (_currentClip.FadeOutDuration > 0)
            {
                float startOfFadeOut =
                    (float)_currentClip.Duration.TotalSeconds -
                           _currentClip.FadeOutDuration;

                if (startOfFadeOut < _currentTime.TotalSeconds)
                {
                    _isFadingIn = false;
                    ApplyFadeOut(startOfFadeOut);
                }
            }

            if (_isFadingIn)
            {
                ApplyFadeIn(time, relativeToCurrentTime);
            }
        } // ApplyFading()



        /// <summary>
        /// With an absolute time, the delta is time minus the current position. Example: a 0.1667 s
        /// fade that has gathered 0.05 s gives a weight of about 0.3.
        /// </summary>
        void ApplyFadeIn(TimeSpan time, bool relativeToCurrentTime)
        {
            TimeSpan timeFadingIn = time;

            if (!relativeToCurrentTime)
            {
                timeFadingIn -= _currentTime;
            }

            _fadingElapsed += timeFadingIn;
            _weight = (float)_fadingElapsed.TotalSeconds /
                         (float)_fadingDuration.TotalSeconds;

            if (_weight > 1f)
            {
                _weight = 1.0f;
                _isFadingIn = false;
            }
        } // ApplyFadeIn()



        /// <summary>
        /// Example: a 2 s clip with a 0.5 s fade-out at 1.75 s gives 1 - 0.25 / 0.5 = 0.5; the
        /// result is clamped to 0..1.
        /// </summary>
        void ApplyFadeOut(float startOfFadeOut)
        {
            _weight = 1f - (float)(_currentTime.TotalSeconds -
                                       startOfFadeOut) /
                                           _currentClip.FadeOutDuration;

            MoreMathHelper.ClampToUnitRange(ref _weight);
        } // ApplyFadeOut()



        /// <summary>
        /// Searches forward from the given keyframe for the next one on the same bone; a looping
        /// clip then searches from the start up to it. Null means the bone has no further keyframe,
        /// so interpolation leaves that bone alone.
        /// </summary>
        Keyframe NextKeyframe(int currentKeyframe)
        {
            int keyframeCount = _currentClip.Keyframes.Length;
            Keyframe matchingKeyframe = _currentClip.Keyframes[currentKeyframe];
            int boneTarget = matchingKeyframe.Bone;
            // Read the remaining keyframes matrices.
            for (int i = currentKeyframe + 1; i < keyframeCount; i++)
            {
                // Find the keyframe that is for the current bone
                if (_currentClip.Keyframes[i].Bone == boneTarget)
                {
                    return _currentClip.Keyframes[i];
                }
            }

            if (IsLooping)
            {
                for (int i = 0; i < currentKeyframe; i++)
                {
                    if (_currentClip.Keyframes[i].Bone == boneTarget)
                    {
                        return _currentClip.Keyframes[i];
                    }
                }
            }
            return null;
        } // NextKeyframe()
    } // LocalAnimationPlayer
} // namespace
