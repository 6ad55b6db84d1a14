using System.Collections.Generic;
using Belmerio.GUI;
using Microsoft.Xna.Framework;
namespace Belmerio.GUI
{
    /// <summary>
    /// Shows a set of labels one after another at an even interval, each fading in and out over
    /// ITEM_LIFETIME seconds, in a random order each cycle.
    /// </summary>
    class CloudPage
    {
        #region Fields

        private static float ITEM_LIFETIME = 2;

        private readonly List<Label> _items = new List<Label>(30);

        private float _duration = 0;
        private float _interval = 0;
        private float _age = 0;

        #endregion

        #region Methods

        /// <summary>
        /// Adds a new text item to the page.
        /// </summary>
        /// <param name="textTag"> The language-specific text associated with this item. </param>
        /// <param name="position"> 2D display position of the item. </param>
        /// <param name="font"> Font used to display this item. </param>
        public void Add(eTextTag textTag, Vector2 position, eFont font)
        {
            var item = new Label();
            item.Setup(textTag, position, font, GetColor(font));
            _items.Add(item);
        }

        /// <summary>
        /// Sets up the page to cycle through the items over a given duration of time.
        /// </summary>
        /// <param name="duration"> Amount of time, in seconds, the page will cycle through items. </param>
        public void Setup(float duration)
        {
            _duration = duration;
            // Items are spaced evenly over the duration: 10 items over 5 seconds start 0.5 seconds
            // apart. Items must be added before Setup.
            _interval = duration / _items.Count;
            ShufflePhrases();
        }

        /// <summary>
        /// Resets the cycle, so that the page can start over.
        /// </summary>
        public void Reset()
        {
            _age = 0;
            ShufflePhrases();
        }

        /// <summary>
        /// Advances the page's age by the elapsed time.
        /// </summary>
        public void Update(float timeElapsed)
        {
            _age += timeElapsed;
        }

        /// <summary>
        /// Draws the page to the screen.
        /// </summary>
        public void Draw()
        {
            float begin = 0;
            float halfLifetime = ITEM_LIFETIME * 0.5f;
            foreach (var item in _items)
            {
                // Opacity ramps from 0 to 1 over the first half of the item's lifetime, then back
                // to 0: with a 2 second lifetime, age 0.5 after start gives 0.5, 1.0 gives 1, 1.5
                // gives 0.5.
                float curOpacity = (_age - begin) / halfLifetime;
                if (curOpacity > 1)
                    curOpacity = 1 + (1 - curOpacity);
                MoreMathHelper.ClampToUnitRange(ref curOpacity);

                item.SetColor(new Color(new Vector4(curOpacity)));
                item.Draw();

                // Items whose start time is still in the future are not drawn; the loop stops
                // after the first one that has just started.
                begin += _interval;
                if (begin > _age)
                    break;
            }
        }

        /// <summary>
        /// Determines whether the page has finished cycling through its items.
        /// </summary>
        /// <returns> True once all items have faded out. </returns>
        public bool ReachedTheEnd()
        {
            // The page ends only after the last item has had its full lifetime to fade out.
            return _age > _duration + ITEM_LIFETIME;
        }

        private void ShufflePhrases()
        {
            // Fisher-Yates shuffle: each position from the end swaps with a random index up to and
            // including itself.
            for (int n = _items.Count; n > 1; )
            {
                n--;
                int randomIndex = MoreMathHelper.GetRandomInteger(n + 1);
                if (n != randomIndex)
                {
                    Label temporaryValue = _items[randomIndex];
                    _items[randomIndex] = _items[n];
                    _items[n] = temporaryValue;
                }
            }
        }

        private static Color GetColor(eFont font)
        {
            switch (font)
            {
                case eFont.NumbersOnly:
                    return Color.White;
                case eFont.Labels:
                    return Color.White;
                case eFont.Small:
                    return Color.White;
                default:
                    return Color.White;
            }
        }

        #endregion
    }
}
