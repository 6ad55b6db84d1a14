/*
 * Holds HUD layout choices: a configuration variant and per-creature world offsets for health
 * meters. Read overwrites these from a content stream in a fixed order, while the ignored curve
 * keeps its default.
 */
using System;
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Settings
{
    public class HUDSettings
    {
        /// <summary>
        /// ContentSerializerIgnore keeps this out of serialized content, and Read never touches it,
        /// so it always starts at 1.35.
        /// </summary>
        [ContentSerializerIgnore]
        public float HealthPowerCurve = 1.35f;

        public eHUD_Configuration configuration = eHUD_Configuration.B;
        public Vector3 worldOffsetHumanHealthMeter = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 worldOffsetMacropusUrchinHealthMeter = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 worldOffsetMacropusEchinodHealthMeter = new Vector3(0.0f, 0.0f, 0.0f);

        public void Read(ContentReader input)
        {
            this.configuration = Enum<eHUD_Configuration>.Parse(input);
            this.worldOffsetHumanHealthMeter = input.ReadVector3();
            // The stream stores the echinod offset before the urchin one, unlike the declaration
            // order above.
            this.worldOffsetMacropusEchinodHealthMeter = input.ReadVector3();
            this.worldOffsetMacropusUrchinHealthMeter = input.ReadVector3();
        }
    }

    #region Enums
    public enum eHUD_Configuration
    {
        A,
        B,
    }
    #endregion
}
