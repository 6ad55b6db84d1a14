namespace Belmerio.GUI
{
    #region Using Directives

    using System.Text;

    using Belmerio.Core;
    using Belmerio.Engine.Graphics;

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// This class represents a minor statistic, shown as a name and a value that appear after a delay.
    /// </summary>
    public class MinorStatistic : TimedStatistic
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MinorStatistic"/> class.
        /// </summary>
        public MinorStatistic()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Used to set up the statistic.
        /// </summary>
        /// <param name="leftText">
        /// The name text.
        /// </param>
        /// <param name="rightText">
        /// The value text.
        /// </param>
        /// <param name="centerPosition">
        /// The center position.
        /// </param>
        /// <param name="delay">
        /// The delay until the value is shown.
        /// </param>
        public void Setup(StringBuilder leftText, StringBuilder rightText, Vector2 centerPosition, float delay)
        {
            // The name is bottom-right aligned and the value bottom-left aligned, so the two meet
            // at the centre position.
            this._left = new AlignedText(leftText, centerPosition, eFont.Labels, eTextAlignment.LowerRight);
            // The value sits 8 pixels right of centre and 6 pixels lower, which offsets its
            // smaller font from the name's baseline.
            this._right = new AlignedText(
                rightText, centerPosition + MinorStatistic.RIGHT_OFFSET, eFont.Labels, eTextAlignment.LowerLeft);

            this._delayUntilShowValue = delay;
            // The name appears at most 0.2 seconds before the value; with a delay of 0.1 it leads
            // by only 0.1.
            this._earlyNameOffset = MathHelper.Min(delay, MinorStatistic.EARLY_NAME_OFFSET);

            this._nameGUIEventType = eGUIEventType.MinorStatisticImpact;
            this._ValueGUIEventType = eGUIEventType.StatisticValueImpact;

            // Only target colours are set here; the current colours move toward them.
            this._nameColor.TargetValue = GUIHelper.GOLD_TEXT_COLOR.ToVector4();
            this._valueColor.TargetValue = GUIHelper.SILVER_TEXT_COLOR.ToVector4();

            // Reset must come last so that it starts from the delays and colours set above.
            this.Reset();
        }

        /// <summary>
        /// Used to draw the statistic.
        /// </summary>
        public override void Draw()
        {
            // The value is only drawn once the name is ready, so a value never appears without its
            // name.
            if (this.ReadyToDrawName())
            {
                this._left.Draw(new Color(this._nameColor.CurrentValue));

                if (this.ReadyToDrawValue())
                {
                    this._right.Draw(new Color(this._valueColor.CurrentValue));
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The offset of the value text from the center position.
        /// </summary>
        private static readonly Vector2 RIGHT_OFFSET = new Vector2(8, 6);

        /// <summary>
        /// The longest time the name is shown before the value.
        /// </summary>
        private static float EARLY_NAME_OFFSET = 0.2f;

        /// <summary>
        /// The name text.
        /// </summary>
        private AlignedText _left;

        /// <summary>
        /// The value text.
        /// </summary>
        private AlignedText _right;

        #endregion
    }
}
