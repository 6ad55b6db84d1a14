/*
 * Animates one mission statistic: a name and description placed around one centre point, then a
 * score that counts up to an out-of-five value. Setup stores the target and positions and hands
 * timing and colours to the TimedStatistic base, whose name and value events gate the count.
 * Update posts a one-time impact event when the score reaches its target and rewrites the "n/5"
 * text on every call.
 */
using System.Text;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI
{
	public class MissionStatistic : TimedStatistic
	{
		private static readonly Vector2 DESCRIPTION_OFFSET = new Vector2(0,-7);
		private static readonly Vector2 TEXT_OFFSET = new Vector2(16,11);

		private AlignedText _name;
		private AlignedText _description;
		private AlignedText _outOfFiveText;
		private Vector2 _centerPosition;
		private bool _havePostedScoreRankEvent;
		private float _scoreRank;  // 0 - 5
		private float _scoreRankTargetValue;

		private static float EARLY_NAME_OFFSET = .2f;  // The name is shown this much sooner than the value.


		public void Setup(eTextTag name, StringBuilder description, int outOfFive, 
			Vector2 centerPosition, float delay)
		{
			_scoreRankTargetValue = outOfFive;
			_centerPosition = centerPosition;

			_name = new AlignedText(name, centerPosition, eFont.Intermission, eTextAlignment.Lower);
			_description = new AlignedText(description, centerPosition + DESCRIPTION_OFFSET, 
				eFont.Labels, eTextAlignment.Upper);

			// Shouldn't have point at the end because the "/5" follows to make it look like a fraction.
			_outOfFiveText = new AlignedText(_centerPosition + TEXT_OFFSET, eFont.Small, 
				eTextAlignment.LowerLeft);

			_delayUntilShowValue = delay;
			// The name leads the value by at most 0.2 s and never by more than the delay itself: a
			// delay of 0.1 gives 0.1.
			_earlyNameOffset = MathHelper.Min(delay, EARLY_NAME_OFFSET);

			_nameGUIEventType = eGUIEventType.MissionStatisticImpact;
			_ValueGUIEventType = eGUIEventType.StatisticValueImpact;

			_nameColor.TargetValue = GUIHelper.GOLD_TEXT_COLOR.ToVector4();
			_valueColor.TargetValue = GUIHelper.SILVER_TEXT_COLOR.ToVector4();

			Reset();
		}


		public override void Reset()
		{
			base.Reset();
			_scoreRank = 0;
			_havePostedScoreRankEvent = false;
		}


		public override void Update(float timeElapsed)
		{
			base.Update(timeElapsed);

			// Fires once, when the rank reaches its target; with a target of 0 that is the first
			// update, since the rank starts at 0.
			if(ShouldPostScoreRankEvent())
			{
				_havePostedScoreRankEvent = true;
				_guiEventArgs.EventType = eGUIEventType.MissionStatisticImpact;
				GUIEvents.Post(this, _guiEventArgs);
			}

			UpdateScoreRank(timeElapsed);

			StringBuilder text = _outOfFiveText.GetText();
			text.Length = 0;
			// Shows the truncated rank, so 2.95 reads "2/5"; the text is repositioned afterwards
			// because its width can change.
			text.AppendNumber((int)_scoreRank);
			text.Append("/5");

			_outOfFiveText.PositionAppropriatelyToSize(_centerPosition + TEXT_OFFSET,
					eTextAlignment.LowerLeft);
		}


		public override void Draw()
		{
			if(ReadyToDrawName())
			{
				Color textColor = new Color(_nameColor.CurrentValue);
				_name.Draw(textColor);
				_description.Draw(textColor);

				if(ReadyToDrawValue())
				{
					_outOfFiveText.Draw(new Color(_valueColor.CurrentValue));
				}
			}
		}


		private void UpdateScoreRank(float timeElapsed)
		{
			// Adds 0.05 per Update call regardless of timeElapsed, so once both base events have
			// posted, a target of 3 takes 60 updates.
			if(_havePostedNameEvent && _havePostedValueEvent && _scoreRank < _scoreRankTargetValue)
			{
				_scoreRank += .05f;
			}
		}


		private bool ShouldPostScoreRankEvent()
		{
			if(_scoreRank >= _scoreRankTargetValue && !_havePostedScoreRankEvent)
			{
				return true;
			}

			return false;
		}
	}
} // end namespace Belmerio.GUI
