/*
 * Drives the modelling beam's on-screen menu, which has three rows: root category, subcategory and
 * held model. The editor menu up/down inputs move between the rows, and left/right change the
 * selected row. Initialize must run before Update or Draw, because it groups every meta-model type
 * into a list per subcategory, and all navigation reads those lists. A change writes the chosen
 * type to the beam's HeldModel, posts a tractor-beam event and resets the beam to the sky. Draw
 * stacks the rows above the safe frame's bottom at x 640 and marks the selected row with a pulsing
 * alpha and arrows.
 */
using System.Collections.Generic;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    public class ModellingTractorBeamMenu
    {
        /// <summary>
        /// Root category is only cycled and displayed here; the model lists are keyed by
        /// Subcategory alone.
        /// </summary>
        private eModelRootCategory Rootcategory { get; set; }
        public eModelSubcategory Subcategory { get; private set; }
        private eModelsModeSelection Selection { get; set; }

        /// <summary>
        /// Has one list per subcategory that owns at least one meta-model; a subcategory with none
        /// has no key.
        /// </summary>
        public Dictionary<eModelSubcategory, SmartList<eModelType>> ModelDictionary { get; private set; }

        private const eFont CATEGORY_FONT = eFont.Labels;
        private const eFont MODEL_FONT = eFont.Small;

        /// <summary>
        /// Reused for every posted event; Setup overwrites its event type before each Post.
        /// </summary>
        private readonly TractorBeamEventArgs _tractorBeamEventArgs = new TractorBeamEventArgs();

        public ModellingTractorBeamMenu()
        {
            Rootcategory = eModelRootCategory.Constructed;
            Subcategory = eModelSubcategory.Structures;
            Selection = eModelsModeSelection.RootCategory;
            ModelDictionary = new Dictionary<eModelSubcategory, SmartList<eModelType>>((int)eModelSubcategory.TOTAL);
        }
        
        public void Initialize()
        {
            SetupDictionaries();
        }

        public void Update(ModellingTractorBeam beam)
        {
            // Selection moves first. A left/right press in the same frame as an up/down press
            // therefore acts on the newly selected row.
            UpdateSelection();

            switch (Selection)
            {
                case eModelsModeSelection.RootCategory:
                    UpdateRootCategory(beam);
                    break;

                case eModelsModeSelection.Subcategory:
                    UpdateSubcategory(beam);
                    break;

                case eModelsModeSelection.Models:
                    UpdateCurrentModel(beam);
                    break;
            }
        }

        public void Draw(eModelType heldModel)
        {
            // Each row sits a multiple of the category font's line spacing above the safe-frame
            // bottom: root one line, subcategory two, held model three.
            int verticalOffset = GlobalAccess.TheFontManager.Get(CATEGORY_FONT).LineSpacing;
            DrawHeldModelText(verticalOffset * 3, heldModel);
            DrawSubCategory(verticalOffset * 2);
            DrawRootCategory(verticalOffset);
        }

        /// <summary>
        /// Draws nothing when the list is empty; otherwise highlightedModel must not be null. Two
        /// hints stack at the safe-frame bottom: the B hint (delete) sits one model-font line above
        /// the X hint (wiggle).
        /// </summary>
        public void DrawHighlightedModelText(List<WorldModel> models, WorldModel highlightedModel)
        {
            if (models.Count > 0)
            {
                StringBuilder buttonLabel = new StringBuilder(128);
                buttonLabel.Append(LocalizationHelper.GetStringBuilder(eTextTag.EditorDeleteModelToolTip) + " " + highlightedModel.type);
                int fontHeight = GlobalAccess.TheFontManager.Get(MODEL_FONT).LineSpacing;
                Vector2 buttonPosition = new Vector2(640f, GUIDimensions.SAFE_FRAME.Bottom - fontHeight);
                ButtonLabelHelper.DrawButton(eButtonType.BButton, buttonLabel, buttonPosition, eTextAlignment.LowerRight);

                buttonLabel = new StringBuilder(128);
                buttonLabel.Append(LocalizationHelper.GetStringBuilder(eTextTag.EditorWiggleModelToolTip) + " " + GetHighlightedModelDetails(highlightedModel.type));
                buttonPosition = new Vector2(640f, GUIDimensions.SAFE_FRAME.Bottom);
                ButtonLabelHelper.DrawButton(eButtonType.XButton, buttonLabel, buttonPosition, eTextAlignment.LowerRight);
            }
        }

        public eModelType DecrementRootcategory()
        {
            // Wraps from 0 to TOTAL-1 and repeats until IsValidModel passes. That test reads only
            // Subcategory, so the loop exits after one step whenever the current subcategory
            // passes.
            do
            {
                if (Rootcategory == 0)
                {
                    Rootcategory = eModelRootCategory.TOTAL - 1;
                }
                else
                {
                    Rootcategory--;
                }
            } while (!IsValidModel(ModelDictionary));

            // Returns the current entry of the subcategory's list, which keeps its position from
            // earlier visits, not necessarily the first entry.
            return ModelDictionary[Subcategory].GetCurrent();
        }

        public eModelType IncrementRootcategory()
        {
            do
            {
                Rootcategory++;
                if (Rootcategory == eModelRootCategory.TOTAL)
                {
                    Rootcategory = 0;
                }
            } while (!IsValidModel(ModelDictionary));

            return ModelDictionary[Subcategory].GetCurrent();
        }

        public void DecrementSubcategory(ModellingTractorBeam beam)
        {
            // Steps backward with wraparound, skipping any subcategory that is excluded or has no
            // list. The beam then gets that list's current entry.
            do
            {
                if (Subcategory == 0)
                {
                    Subcategory = eModelSubcategory.TOTAL - 1;
                }
                else
                {
                    Subcategory--;
                }
            } while (!IsValidModel(ModelDictionary));

            beam.HeldModel = ModelDictionary[Subcategory].GetCurrent();
        }

        public void IncrementSubcategory(ModellingTractorBeam beam)
        {
            // Same as DecrementSubcategory but stepping forward, with TOTAL wrapping to 0.
            do
            {
                Subcategory++;
                if (Subcategory == eModelSubcategory.TOTAL)
                {
                    Subcategory = 0;
                }
            } while (!IsValidModel(ModelDictionary));

            beam.HeldModel = ModelDictionary[Subcategory].GetCurrent();
        }

        public eModelType GetHeldModel()
        {
            // Returns the first entry of the current subcategory's list, whatever its position. If
            // Subcategory has no list, the dictionary indexer throws KeyNotFoundException.
            return ModelDictionary[Subcategory][0];
        }

        private void SetupDictionaries()
        {
            // Clearing first means a repeated Initialize rebuilds the lists rather than appending
            // duplicates.
            ModelDictionary.Clear();

            // Each meta-model key is cast to eModelType and appended to its subcategory's list in
            // enumeration order. A list is created with CanCycle set to true the first time its
            // subcategory appears.
            foreach (KeyValuePair<int, MetaModel> item in ModelManager.theMetaModels)
            {
                if (!ModelDictionary.ContainsKey(item.Value.Sub))
                {
                    SmartList<eModelType> models = new SmartList<eModelType>();
                    models.CanCycle = true;
                    ModelDictionary.Add(item.Value.Sub, models);
                }

                SmartList<eModelType> modelTypes = ModelDictionary[item.Value.Sub];
                modelTypes.Add((eModelType)item.Key);
            }
        }

        private void UpdateSelection()
        {
            // Up turns RootCategory into Models and otherwise decrements; down increments and
            // turns TOTAL into 0, so the rows cycle in both directions. Up wins if both inputs
            // fire in one frame, and either move posts a MenuNavigate event.
            if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuUp))
            {
                if (Selection == eModelsModeSelection.RootCategory)
                {
                    Selection = eModelsModeSelection.Models;
                }
                else
                {
                    Selection--;
                }

                _tractorBeamEventArgs.Setup(eTractorBeamEventType.MenuNavigate, Vector3.Zero);
                TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            }
            else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuDown))
            {
                Selection++;
                if (Selection == eModelsModeSelection.TOTAL)
                {
                    Selection = 0;
                }

                _tractorBeamEventArgs.Setup(eTractorBeamEventType.MenuNavigate, Vector3.Zero);
                TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            }
        }

        private void UpdateRootCategory(ModellingTractorBeam beam)
        {
            if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuLeft))
            {
                // The returned model is stored as the held model before OnCategoryChanged snaps
                // the rotation.
                beam.HeldModel = DecrementRootcategory();
                OnCategoryChanged(beam);
            }
            else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuRight))
            {
                beam.HeldModel = IncrementRootcategory();
                OnCategoryChanged(beam);
            }
        }

        private void UpdateSubcategory(ModellingTractorBeam beam)
        {
            if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuLeft))
            {
                DecrementSubcategory(beam);
                OnCategoryChanged(beam);
            }
            else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuRight))
            {
                IncrementSubcategory(beam);
                OnCategoryChanged(beam);
            }
        }

        private void UpdateCurrentModel(ModellingTractorBeam beam)
        {
            if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuLeft))
            {
                // Only the current subcategory's list position changes here; OnModelChanged then
                // copies the new current entry to the beam.
                ModelDictionary[Subcategory].GoToPrevious();
                OnModelChanged(beam);
            }
            else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EditorMenuRight))
            {
                ModelDictionary[Subcategory].GoToNext();
                OnModelChanged(beam);
            }
        }

        /// <summary>
        /// Unlike a category change, a model change does not snap the beam's rotation.
        /// </summary>
        private void OnModelChanged(ModellingTractorBeam beam)
        {
            beam.HeldModel = ModelDictionary[Subcategory].GetCurrent();
            _tractorBeamEventArgs.Setup(eTractorBeamEventType.ChangeModel, Vector3.Zero);
            TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            beam.ResetToSky();
        }

        private void OnCategoryChanged(ModellingTractorBeam beam)
        {
            // The caller has already set the held model, so the rotation snap here sees the new
            // model.
            beam.SnapToAppropriateRotation();
            _tractorBeamEventArgs.Setup(eTractorBeamEventType.ChangeCategory, Vector3.Zero);
            TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            beam.ResetToSky();
        }

        private void DrawSubCategory(int offsetY)
        {
            Color color = BaseTractorBeam.INACTIVE_TEXT_COLOR;
            // The unselected text uses spaces where the selected text has arrows, so both strings
            // have the same length.
            string text = "Sub:   " + Subcategory + "  ";
            if (Selection == eModelsModeSelection.Subcategory)
            {
                color = BaseTractorBeam.ACTIVE_TEXT_COLOR;
                color.A = GUIHelper.SelectionPulser;
                text = "Sub: < " + Subcategory + " >";
            }

            Vector2 size = GlobalAccess.TheFontManager.Get(CATEGORY_FONT).MeasureString(text);
            Vector2 offset = TextHelper.GetAlignmentOffset(size, eTextAlignment.LowerRight);
            // Only the X of the alignment offset is used; the row's height comes from offsetY.
            Vector2 position = new Vector2(640f + offset.X, GUIDimensions.SAFE_FRAME.Bottom - offsetY);
            FontManager.TheTextSpriteBatch.DrawShadowedText(new StringBuilder(text), CATEGORY_FONT, position, color, BaseTractorBeam.SHADOW_COLOR, TextHelper.MEDIUM_SHADOW_OFFSETS);
        }

        private void DrawHeldModelText(int offsetY, eModelType heldModel)
        {
            Color color = BaseTractorBeam.INACTIVE_TEXT_COLOR;
            string text = GetHighlightedModelDetails(heldModel);
            if (Selection == eModelsModeSelection.Models)
            {
                color = BaseTractorBeam.ACTIVE_TEXT_COLOR;
                color.A = GUIHelper.SelectionPulser;
                text = "< " + text + " >";
            }

            Vector2 size = GlobalAccess.TheFontManager.Get(MODEL_FONT).MeasureString(text);
            Vector2 offset = TextHelper.GetAlignmentOffset(size, eTextAlignment.LowerRight);
            Vector2 position = new Vector2(640f + offset.X, GUIDimensions.SAFE_FRAME.Bottom - offsetY);
            FontManager.TheTextSpriteBatch.DrawShadowedText(new StringBuilder(text), MODEL_FONT, position, color, BaseTractorBeam.SHADOW_COLOR, TextHelper.SMALL_SHADOW_OFFSETS);
        }

        private void DrawRootCategory(int offsetY)
        {
            Color color = BaseTractorBeam.INACTIVE_TEXT_COLOR;
            string text = "Root:   " + Rootcategory + "  ";
            if (Selection == eModelsModeSelection.RootCategory)
            {
                color = BaseTractorBeam.ACTIVE_TEXT_COLOR;
                color.A = GUIHelper.SelectionPulser;
                text = "Root: < " + Rootcategory + " >";
            }

            Vector2 size = GlobalAccess.TheFontManager.Get(CATEGORY_FONT).MeasureString(text);
            Vector2 offset = TextHelper.GetAlignmentOffset(size, eTextAlignment.LowerRight);
            Vector2 position = new Vector2(640f + offset.X, GUIDimensions.SAFE_FRAME.Bottom - offsetY);
            FontManager.TheTextSpriteBatch.DrawShadowedText(new StringBuilder(text), CATEGORY_FONT, position, color, BaseTractorBeam.SHADOW_COLOR, TextHelper.LARGE_SHADOW_OFFSETS);
        }

        private string GetHighlightedModelDetails(eModelType modelType)
        {
            // The n0 format adds group separators and drops decimals. For example, 12345 becomes
            // 12,345 under an English culture, giving '<type> - 12,345 tris'.
            string numTris = string.Format("{0:n0}", ModelManager.theMetaModels[(int)modelType].PrimitiveCount);
            return "'" + modelType + " - " + numTris + " tris'";
        }

        private bool IsValidModel(Dictionary<eModelSubcategory, SmartList<eModelType>> modelDictionary)
        {
            // Depends only on Subcategory and the passed dictionary. A subcategory passes if it is
            // not Creatures, Humanoids, Weapons or the last value before TOTAL, and it has a list.
            bool subcategoryValid = Subcategory != eModelSubcategory.Creatures &&
                                    Subcategory != eModelSubcategory.TOTAL - 1 &&
                                    Subcategory != eModelSubcategory.Humanoids &&
                                    Subcategory != eModelSubcategory.Weapons;

            bool modelsArePopulated = modelDictionary.ContainsKey(Subcategory);

            return subcategoryValid && modelsArePopulated;
        }
    }
}
