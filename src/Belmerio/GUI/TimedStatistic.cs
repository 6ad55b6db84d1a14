/*
 * Base for a statistic whose name and then value appear after a delay. Update counts a timer down
 * and posts a GUI event once when the name becomes ready and once when the value does. After each
 * post it animates that part's colour. Reset reloads the timer from _delayUntilShowValue and
 * clears the flags and colours. Until the first Reset the timer is 0, so the value event fires on
 * the first Update.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.GUI {
	public abstract class TimedStatistic {
		// Could be better?
        protected float _delayUntilShowValue;
        protected float _timeUntilShowValue;
		protected float _earlyNameOffset;
		protected eGUIEventType _nameGUIEventType;
		protected eGUIEventType _ValueGUIEventType;
		protected bool _havePostedNameEvent;
		protected bool _havePostedValueEvent;
		
		protected readonly GUIEventArgs _guiEventArgs = new GUIEventArgs();
		protected Vector4CriticalDamper _nameColor = new Vector4CriticalDamper(START_COLOR, 0.4f);
		protected Vector4CriticalDamper _valueColor = new Vector4CriticalDamper(START_COLOR, 0.4f);
		private static readonly Vector4 START_COLOR = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);

		public abstract void Draw();

        public virtual void Reset() {
            _timeUntilShowValue = _delayUntilShowValue;
			_havePostedNameEvent = false;
			_havePostedValueEvent = false;
			_nameColor.CurrentValue = START_COLOR;
			_valueColor.CurrentValue = START_COLOR; // Could be better? Hard to animate colours!
        }

        public virtual void Update(float timeElapsed) {
            MoreMathHelper.CountDownToZero(ref _timeUntilShowValue, timeElapsed);

			if (ShouldPostNameEvent()) {
				_havePostedNameEvent = true;
				// One args object is reused for both events. If both fire in the same Update, the
				// name event is posted first and EventType is then overwritten for the value
				// event.
				_guiEventArgs.EventType = _nameGUIEventType;
				GUIEvents.Post(this, _guiEventArgs); // Black magic.
			}
			
			if (ShouldPostValueEvent()) {
				_havePostedValueEvent = true;
				_guiEventArgs.EventType = _ValueGUIEventType;
				GUIEvents.Post(this, _guiEventArgs); // Black magic.
			}

			UpdateColors(timeElapsed);
        }
		
		protected bool ReadyToDrawName() {
            // The name is ready once the remaining time is at or below _earlyNameOffset. With an
            // offset of 0.5 and a delay of 2.0, the name appears 1.5 s after Reset and the value
            // at 2.0 s.
            float delayUntilShowValueWithEarlyOffset = _timeUntilShowValue - _earlyNameOffset;
			return delayUntilShowValueWithEarlyOffset <= 0.0f;
		}
		
		protected bool ReadyToDrawValue() {
			return _timeUntilShowValue <= 0.0f;
        }

		private bool ShouldPostNameEvent() {
			return (!_havePostedNameEvent && ReadyToDrawName());
		}

		private bool ShouldPostValueEvent() {
			return (!_havePostedValueEvent && ReadyToDrawValue());
		}
		
		private void UpdateColors(float timeElapsed) {
			if (_havePostedNameEvent) {
				_nameColor.Update(timeElapsed);
			}
			
			if (_havePostedValueEvent) {
				_valueColor.Update(timeElapsed);
			}
		}
    }
}
