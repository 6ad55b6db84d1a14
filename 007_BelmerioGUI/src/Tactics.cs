namespace Belmerio.GUI {
    
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Microsoft.Xna.Framework;
    using World.TransientEvents;
    using Microsoft.Xna.Framework.Graphics;
    using Graphics;
    using Engine.Graphics;

    using Core;
    using Core.Extensions;

    /// <summary>
    /// Shows one randomly chosen tactic tip; tips are drawn without repetition until all 23 have
    /// been shown, then the pool refills.
    /// </summary>
    public class Tactics {
        readonly AlignedText _alignedText;
        readonly Vector2 TACTIC_POSITION = new Vector2(640, 160);
        readonly List<eTextTag> _unused = new List<eTextTag>(64);

        public Tactics() {
            // The label starts on the first tip; Setup replaces it with a random one.
            _alignedText = new AlignedText(eTextTag.Tactics_0, TACTIC_POSITION, eFont.Debug32, eTextAlignment.Center);
        }

        public void Setup() {
            SetupLabelWithRandomUnusedTactic();
        }

        public void Draw() {
            _alignedText.Draw(GUIHelper.SILVER_TEXT_COLOR);
        }

    	/// <summary>
    	/// Must list every Tactics_ tag; a tag left out here is never shown.
    	/// </summary>
    	void RepopulateUnusedList() {
            _unused.Clear();
            _unused.Add(eTextTag.Tactics_0);
            _unused.Add(eTextTag.Tactics_1);
            _unused.Add(eTextTag.Tactics_2);
            _unused.Add(eTextTag.Tactics_3);
            _unused.Add(eTextTag.Tactics_4);
            _unused.Add(eTextTag.Tactics_5);
            _unused.Add(eTextTag.Tactics_6);
            _unused.Add(eTextTag.Tactics_7);
            _unused.Add(eTextTag.Tactics_8);
            _unused.Add(eTextTag.Tactics_9);
            _unused.Add(eTextTag.Tactics_10);
            _unused.Add(eTextTag.Tactics_11);
            _unused.Add(eTextTag.Tactics_12);
            _unused.Add(eTextTag.Tactics_13);
            _unused.Add(eTextTag.Tactics_14);
            _unused.Add(eTextTag.Tactics_15);
            _unused.Add(eTextTag.Tactics_16);
            _unused.Add(eTextTag.Tactics_17);
            _unused.Add(eTextTag.Tactics_18);
            _unused.Add(eTextTag.Tactics_19);
            _unused.Add(eTextTag.Tactics_20);
            _unused.Add(eTextTag.Tactics_21);
            _unused.Add(eTextTag.Tactics_22);
        }

        void SetupLabelWithRandomUnusedTactic() {
            // The list starts empty, so the first call fills it; after that it refills only once
            // every tip has been used.
            if (_unused.Count <= 0) {
                RepopulateUnusedList();
            }

            // The index is used directly into _unused, so it must stay below Count; with 23 tips
            // it ranges over 0 to 22 on a fresh pool.
            int index = MoreMathHelper.GetRandomInteger(_unused.Count);
            eTextTag tag = _unused[index];
            StringBuilder message = LocalizationHelper.GetStringBuilder(tag);

            // Removing after the lookup keeps the tip from coming back before the pool is
            // exhausted.
            _unused.RemoveAt(index);
            _alignedText.Setup(message, TACTIC_POSITION, eFont.Debug32, eTextAlignment.Center);
        }
    }
}
