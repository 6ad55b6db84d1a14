using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Core
{
    /// <summary>
    /// Keyframes stay sorted by timeline position. The clip owns one current frame, which is
    /// rewritten on every computation.
    /// </summary>
    public class NodeAnimationClip<t_NodeAnimationFrame> where t_NodeAnimationFrame : NodeAnimationFrameBase, new()
    {
    	protected List<t_NodeAnimationFrame> _keyFrames = new List<t_NodeAnimationFrame>();
        protected t_NodeAnimationFrame _currentFrame = new t_NodeAnimationFrame();

		public bool IsPlaying { get; private set; }

		/// <summary>
		/// Add a keyframe to this animation clip
		/// </summary>
		/// <param name="keyFrame">The keyframe to add</param>
		public void Add(t_NodeAnimationFrame keyFrame)
		{
			// The first keyframe is pinned to time 0, so the clip always begins on a key.
			if (_keyFrames.Count == 0)
			{
				keyFrame.TimelinePosition = 0;
			}
			
			_keyFrames.Add(keyFrame);
			// Sorts again after every add, using CompareTo on TimelinePosition. List.Sort is
			// unstable, so keys at equal times have no guaranteed order.
			_keyFrames.Sort();
			
			// Seeds the current frame from the lone key, so GetCurrent is meaningful before the
			// first Update.
			if (_keyFrames.Count == 1)
			{
				ComputeCurrentFrame(0);
			}
		}

		/// <summary>
		/// Restart this clip from the beginning
		/// </summary>
		public void RewindToStart()
		{
			// Moves only the position; frame values refresh on the next Update, and IsPlaying is
			// unchanged.
			_currentFrame.TimelinePosition = 0;
		}

		/// <summary>
		/// Advance the clip and compute current state
		/// </summary>
		/// <param name="timeElapsed">the simulation time, in seconds, that has passed since this method was last invoked</param>
		public void Update(float timeElapsed)
        {
            // Time advances on every call, even when not playing. IsPlaying only turns false once
            // the end is reached after Play.
            ComputeCurrentFrame( timeElapsed );
			
			if (IsPlaying && HasReachedEnd())
			{
				IsPlaying = false;
			}
        }

		/// <summary>
		/// Play this clip
		/// </summary>
		public void Play()
		{
			IsPlaying = true;
		}

		/// <summary>
		/// Return the total amount of time contained in this clip, in seconds
		/// </summary>
		public float Length()
		{
			// Sorted order makes the last key the latest one, so its position is the clip length;
			// an empty clip has length 0.
			if (_keyFrames.Count > 0)
			{
				int lastIndex = _keyFrames.Count - 1;
				t_NodeAnimationFrame lastKeyFrame = _keyFrames[lastIndex];
				
				return lastKeyFrame.TimelinePosition;
			}
			
			return 0;
		}

        /// <summary>
        /// Return the most recently computed frame
        /// </summary>
        /// <returns>the most recently computed frame</returns>
        public t_NodeAnimationFrame GetCurrent()
        {
            return _currentFrame;
        }

        /// <summary>
        /// Returns the latest key strictly before the current time, or the first key when the
        /// current time is at or before it.
        /// </summary>
        protected t_NodeAnimationFrame PreviousKeyframe()
		{
			if (_keyFrames.Count > 0)
			{
				int lastIndex = _keyFrames.Count - 1;
				for (int i = lastIndex; i >= 0; i--)
				{
					t_NodeAnimationFrame frame = _keyFrames[i];
					if  (frame.TimelinePosition < _currentFrame.TimelinePosition)
					{
						return _keyFrames[i];
					}
				}
				
				return _keyFrames[0];
			}
			
			return new t_NodeAnimationFrame();
		}

		/// <summary>
		/// Returns the earliest key at or after the current time, or the last key when past every
		/// key.
		/// </summary>
		protected t_NodeAnimationFrame NextKeyframe()
		{
			if (_keyFrames.Count > 0)
			{
				for(int i = 0; i < _keyFrames.Count; i++)
				{
					float	currentPosition	= _currentFrame.TimelinePosition;
					t_NodeAnimationFrame	frame = _keyFrames[i];
					if  (currentPosition <= frame.TimelinePosition)
					{
						return _keyFrames[i];
					}
				}
				
				int lastIndex = _keyFrames.Count - 1;
				return _keyFrames[lastIndex];
			}
			
			return new t_NodeAnimationFrame();
		}
		
		protected bool HasReachedEnd()
		{
			if (_currentFrame.TimelinePosition >= Length())
			{
				return true;
			}
			
			return false;
		}

		protected float SecondsBetween(t_NodeAnimationFrame fromFrame, t_NodeAnimationFrame toFrame)
		{
			return Math.Abs( toFrame.TimelinePosition - fromFrame.TimelinePosition );
		}

		protected void ComputeCurrentFrame(float timeElapsed)
		{
			// Clamped to [0, Length]: overshooting lands exactly on the last key, and negative
			// elapsed time scrubs backwards but never below 0.
			_currentFrame.TimelinePosition = MathHelper.Clamp( _currentFrame.TimelinePosition + timeElapsed, 0, Length() );

			float		currentTimelinePosition	= _currentFrame.TimelinePosition;
			float		secondsFromFrame		= currentTimelinePosition - PreviousKeyframe().TimelinePosition;
			float		unitBetweenAmount		= 0;

			// Stays zero when sitting on the previous key, which also avoids dividing by a zero
			// gap. Example: with keys at 0 and 2 s and time 0.5 s, 0.5 / 2 = 0.25.
			if (secondsFromFrame > 0)
			{		
				unitBetweenAmount = secondsFromFrame / SecondsBetween( PreviousKeyframe(), NextKeyframe() );
			}

		    _currentFrame.ComputeFrom( PreviousKeyframe(), NextKeyframe(), unitBetweenAmount );
		}
    }
}
