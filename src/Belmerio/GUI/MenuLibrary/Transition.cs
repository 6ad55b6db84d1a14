/*
 * Tracks a menu's show and hide progress as a value that falls from 1 to 0 over IntroTime and
 * rises from 0 to 1 over OutroTime. Show and Hide only set the direction; the ramp continues from
 * whatever value is current. Update moves the value once per frame and returns to None once the
 * end is passed. Amount exposes the squared value for easing, and Multiplier gives -1, +1 or 0 for
 * the direction.
 */
using System;

namespace Belmerio.GUI.MenuLibrary
{
    public class Transition
    {
        private const float INTRO_TIME = 2f;
        private const float OUTRO_TIME = 0.5f;

        private float _amount = 1f;
        private eTransitionDirection _direction;

        public TimeSpan IntroTime { get; set; }
        public TimeSpan OutroTime { get; set; }

        /// <summary>
        /// Squaring eases the curve, e.g. an internal 0.5 reports 0.25.
        /// </summary>
        public float Amount { get { return _amount * _amount; } }

        public eTransitionDirection Direction { get { return _direction; } }

        public int Multiplier
        {
            get
            {
                int multiplier = 0;

                switch (Direction)
                {
                    case eTransitionDirection.Intro: multiplier = -1; break;
                    case eTransitionDirection.Outro: multiplier = +1; break;
                    // Case order has no effect in a C# switch, so None still returns 0 even though
                    // it is listed after the default case.
                    default: throw new InvalidOperationException("Unknown type of eTransitionDirection");
                    case eTransitionDirection.None: break;
                }

                return multiplier;
            }
        }

        public Transition()
        {
            IntroTime = TimeSpan.FromSeconds(INTRO_TIME);
            OutroTime = TimeSpan.FromSeconds(OUTRO_TIME);
        }

        public void Show()
        {
            _direction = eTransitionDirection.Intro;
        }

        public void Hide()
        {
            _direction = eTransitionDirection.Outro;
        }

        /// <summary>
        /// The only way to jump back to fully hidden, because Show and Hide keep the current value.
        /// </summary>
        public void Reset()
        {
            _direction = eTransitionDirection.None;
            _amount = 1f;
        }

        public void Update(float timeElapsed)
        {
            switch (_direction)
            {
                case eTransitionDirection.Intro:
                    {
                        // Example: with 2 s and a 0.5 s frame the value drops by 0.25 per update.
                        // It stops only after going below zero, so a value that lands exactly on 0
                        // stays in Intro for one more update.
                        _amount -= timeElapsed / (float)IntroTime.TotalSeconds;

                        if (_amount < 0)
                        {
                            _amount = 0;
                            _direction = eTransitionDirection.None;
                        }
                    }
                    break;
                case eTransitionDirection.Outro:
                    {
                        // With 0.5 s and a 0.1 s frame the value rises by 0.2 per update, and it
                        // is clamped once it goes above 1.
                        _amount += timeElapsed / (float)OutroTime.TotalSeconds;

                        if (_amount > 1)
                        {
                            _amount = 1;
                            _direction = eTransitionDirection.None;
                        }
                    }
                    break;
                default:
                    {
                        throw new InvalidOperationException("Unknown type of eTransitionDirection");
                    }
                case eTransitionDirection.None:
                    {
                    }
                    break;
            }
        }
    }
}
