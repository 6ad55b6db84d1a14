/*
 * Shows one randomly chosen tactic hint as centred text. Picks are drawn without repetition from a
 * pool of tags that refills once every tag has been used. Setup chooses the next hint and Draw
 * renders it in silver.
 */
namespace Belmerio.GUI {
    
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Engine.Graphics;

    using Core;

    public class Tactics {
        readonly AlignedText _alignedText;
        readonly Vector2 TACTIC_POSITION = new Vector2(GUIDimensions.CENTER_X, 160);
        /// <summary>
        /// Tags not yet shown in the current cycle; it starts empty, so the first Setup fills it.
        /// </summary>
        readonly List<eTextTag> _unused = new List<eTextTag>(64);

        public Tactics() {
            // Uses a placeholder tag until Setup replaces the text.
            _alignedText = new AlignedText(eTextTag.TacticsExplosivesCloseRange, TACTIC_POSITION, eFont.Intermission, eTextAlignment.Centre);
        }

        public void Setup() {
            SetupLabelWithRandomUnusedTactic();
        }

        public void Draw() {
            _alignedText.Draw(GUIHelper.SILVER_TEXT_COLOR);
        }

    	/// <summary>
    	/// Must list every Tactics tag; a tag left out here is never shown.
    	/// </summary>
    	void RepopulateUnusedList() {
            // Clearing first keeps exactly one entry per tag even if a refill ever happens with
            // tags left.
            _unused.Clear();
            _unused.Add(eTextTag.TacticsExplosivesCloseRange);
            _unused.Add(eTextTag.TacticsExplosivesOnGroups);
            _unused.Add(eTextTag.TacticsKeepEnemiesInLineOfFire);
            _unused.Add(eTextTag.TacticsKickFasterThanReload);
            _unused.Add(eTextTag.TacticsKillBeforeRegenerate);
            _unused.Add(eTextTag.TacticsRadar);
            _unused.Add(eTextTag.TacticsMultiplier);
            _unused.Add(eTextTag.TacticsPlasmaPistol);
            _unused.Add(eTextTag.TacticsReloadBeforeCombat);
            _unused.Add(eTextTag.TacticsSelfRegeneration);
            _unused.Add(eTextTag.TacticsSprintFromDanger);
            _unused.Add(eTextTag.TacticsSwapFasterThanReload);
            _unused.Add(eTextTag.TacticsWadingAndSwimming);
            _unused.Add(eTextTag.TacticsWeaponAndAmmoDrops);
            _unused.Add(eTextTag.TacticsWeaponAssaultRifle);
            _unused.Add(eTextTag.TacticsWeaponGrenadeLauncher);
            _unused.Add(eTextTag.TacticsWeaponHeldGrenade);
            _unused.Add(eTextTag.TacticsWeaponHeldLandMine);
            _unused.Add(eTextTag.TacticsWeaponPlasmaPistol);
            _unused.Add(eTextTag.TacticsWeaponPlasmaRifle);
            _unused.Add(eTextTag.TacticsWeaponRocketLauncher);
            _unused.Add(eTextTag.TacticsWeaponShotgun);
            _unused.Add(eTextTag.TacticsWeaponSniperRifle);
        }

        void SetupLabelWithRandomUnusedTactic() {
            // The refill happens only when the pool is empty, so each of the 23 tags shows once
            // per cycle; the first pick after a refill can repeat the last hint shown.
            if (_unused.Count <= 0) {
                RepopulateUnusedList();
            }

            int index = MoreMathHelper.GetRandomInteger(_unused.Count);
            eTextTag tag = _unused[index];
            StringBuilder message = LocalizationHelper.GetStringBuilder(tag);

            // Removing the chosen tag keeps it from coming back until the pool is refilled.
            _unused.RemoveAt(index);
            _alignedText.Setup(message, TACTIC_POSITION, eFont.Intermission, eTextAlignment.Centre);
        }
    }
}
