/*
 * The modelling tractor beam works in two modes that the base class's cut-modifier input switches
 * between. While selecting, it highlights the nearest existing model so it can be cut or wiggled;
 * while placing, it carries a held model type that can be pasted, rotated, raised or lowered. Each
 * Update reads input and posts TractorBeamEvents, sets colour targets, advances the shared beam
 * graphics, then moves the static transform using the held model's bounding-box size. Drawing, GUI
 * and scene changes all branch on IsSelecting. Initialize must run first, because the base creates
 * the transform and graphics that everything else here reads.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.RenderTree;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Collections.Generic;

namespace Belmerio.Editor
{
    public class ModellingTractorBeam : BaseTractorBeam
    {
        ////////////////////////////////////////////////
        /// <section> Private variables
        /// This section declares private variables
        ////////////////////////////////////////////////
        private readonly Color INNER_PASTE_MODEL_COLOR = new Color(0.8f, 0.0f, 0.8f, 0.4f);
        private readonly Color OUTER_PASTE_MODEL_COLOR = new Color(0.5f, 0.0f, 1, 0.5f);

        /// <summary>
        /// The menu owns the per-subcategory model lists; HeldModel is always read back from the
        /// current entry of one of those lists.
        /// </summary>
        private readonly ModellingTractorBeamMenu _menu = new ModellingTractorBeamMenu();

        /// <summary>
        /// Two cuboids outline a model: the inner one is padded slightly and the outer one more,
        /// and they are tinted with the beam's inner and outer colours.
        /// </summary>
        private CuboidPrimitive _innerBoundingBox;
        private CuboidPrimitive _outerBoundingBox;

        ////////////////////////////////////////////////
        /// <section> Public properties
        /// This section declares public properties.
        ////////////////////////////////////////////////
        public eModelType HeldModel { get; set; }

        ////////////////////////////////////////////////
        /// <section> Public methods
        /// This section declares public methods
        ////////////////////////////////////////////////
        public override void Initialize(Game game, List<WorldModel> models, List<LightInstance> lights)
        {
            // The base call must come first, because CreateBoundingBoxPrimitives reads
            // theBeamGraphics, which base.Initialize creates.
            base.Initialize(game, models, lights);
            CreateBoundingBoxPrimitives(game.GraphicsDevice);
            _menu.Initialize();
            // HeldModel is set only after the menu is initialized, since UpdateTransform and
            // ResetToSky index theMetaModels with it.
            HeldModel = _menu.GetHeldModel();
        }

        public override void Update(float timeElapsed)
        {
            // Input is processed first so that a mode toggle this frame, with its colour reset, is
            // seen by the rest of the update.
            ProcessInput();
            
            // The highlighted index is refreshed only while selecting; in placing mode it keeps
            // its last value.
            if(IsSelecting)
                _highlightedModelIndex = FindClosestModel();

            UpdateColors();
            // The graphics update runs after UpdateColors, so the dampers move toward this frame's
            // targets.
            theBeamGraphics.Update(timeElapsed);
            UpdateTransform(timeElapsed);
            _menu.Update(this);
        }   /// Update

        public override void DrawModels(GraphicsDevice graphicsDevice)
        {
            base.DrawModels(graphicsDevice);

            // With no models, FindClosestModel gives 0 and HighlightedModel returns a new
            // WorldModel, whose type is still used to index theMetaModels.
            if (IsSelecting)
            {
                // Draw the bounding box of the highlighted model.
                DrawBoundingBox(ModelManager.theMetaModels[(int)HighlightedModel.type], HighlightedModel.matrix);
            }
            else
            {
                // Draw the bounding box of the floating model.
                DrawBoundingBox(ModelManager.theMetaModels[(int)HeldModel], _theBeamTransform.FloatingObjectMatrix);
            }
        }	/// DrawModels

        /// <summary>
        /// Shadowed text goes through TheTextSpriteBatch and the highlighted-model stats through
        /// the fast batch; each Begin is paired with its End.
        /// </summary>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // Draw shadowed text with the text sprite batch.
            FontManager.TheTextSpriteBatch.Begin();
            {
                DrawPositionAndDirection();

                // Display the menu while placing models.
                if (!IsSelecting)
                {
                    _menu.Draw(HeldModel);
                }

                // Draw the number of triangles in the level.
                DrawRemainingModels();

            } FontManager.TheTextSpriteBatch.End();

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            {
                // Draw the stats for the highlighted model.
                if (IsSelecting)
                {
                    _menu.DrawHighlightedModelText(_models, HighlightedModel);
                }
            } GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
        }   /// DrawGUI

        public override void ModifyScene(Scene scene)
        {
            // Add the floating model to the scene.
            if (!IsSelecting)
            {
                // The floating model is added to the scene only in placing mode, so it is never
                // drawn while selecting.
                scene.AddInstancedModel(HeldModel, _theBeamTransform.FloatingObjectMatrix);
            }
        }   /// ModifyScene

        /// <summary>
        /// Beyond resetting the colours, this resizes the transform's reset to the held model's
        /// bounding box. The base UpdateIsSelecting calls it on every mode toggle.
        /// </summary>
        public override void ResetToSky()
        {
            base.ResetToSky();

            MetaModel metaModel = ModelManager.theMetaModels[(int)HeldModel];
            BoundingBox modelBoundingBox = ModelHelper.ComputeBoundingBox(metaModel.model, metaModel.bones);
            Vector3 heldObjectDimensions = modelBoundingBox.Max - modelBoundingBox.Min;

            _theBeamTransform.ResetToSky(heldObjectDimensions);
        }   /// ResetToSky

        public void SnapToAppropriateRotation()
        {
            // Truncate the rotation to the degree increment
            // that the model will accept.
            float yawIncrement = ModelManager.theMetaModels[(int)HeldModel].YawIncrement;
            // Example: with a 90 degree increment and a 200 degree yaw, 200 / 90 = 2.22, which
            // truncates to 2, giving 180 degrees. Truncation goes toward zero, so -100 degrees
            // becomes -90.
            float totalRotationDesired = MathHelper.ToDegrees(_theBeamTransform.Yaw);
            int truncatedOffset = (int)(totalRotationDesired / yawIncrement);
            _theBeamTransform.Yaw = MathHelper.ToRadians(truncatedOffset * yawIncrement);
        }

        /// <summary>
        /// DecrementHeldModel picks the previous model in this subcategory's list.
        /// </summary>
        public void DecrementHeldModel()
        {
            // Only the list for the menu's current subcategory is stepped; HeldModel is then read
            // back from it.
            _menu.ModelDictionary[_menu.Subcategory].GoToPrevious();
            HeldModel = _menu.ModelDictionary[_menu.Subcategory].GetCurrent();
        }

        /// <summary>
        /// IncrementHeldModel picks the next model in this subcategory's list.
        /// </summary>
        public void IncrementHeldModel()
        {
            _menu.ModelDictionary[_menu.Subcategory].GoToNext();
            HeldModel = _menu.ModelDictionary[_menu.Subcategory].GetCurrent();
        }

        ////////////////////////////////////////////////
        /// <section> Private methods
        /// This section declares private methods
        ////////////////////////////////////////////////
        private void CreateBoundingBoxPrimitives(GraphicsDevice graphicsDevice)
        {
            // Both cubes are unit-sized and rescaled on every draw. The inner cube takes the
            // beam's pulsed additive alpha as it is at creation, and the outer cube takes 0.
            _innerBoundingBox = new CuboidPrimitive(graphicsDevice, Vector3.One, theBeamGraphics.BeamColor.UnitAdditiveAlpha);
            _outerBoundingBox = new CuboidPrimitive(graphicsDevice, Vector3.One, 0.0f);
        }

        /// <summary>
        /// FindClosestModel finds the model closest to the paste location
        /// in the X/Z plane.
        /// </summary>
        /// <returns></returns>
        private int FindClosestModel()
        {
            // On an empty list the loop never runs and 0 is returned. The strict comparison means
            // the earliest index wins a tie.
            int closestModelIndex = 0;
            float minimumDistance = float.MaxValue;

            for (int i = 0; i < _models.Count; i++)
            {
                // Distance is measured in the X/Z plane only, so height differences do not affect
                // which model is closest.
                float distanceToModelIn2D = DistanceToIn2D(_models[i].position);

                if (distanceToModelIn2D < minimumDistance)
                {
                    minimumDistance = distanceToModelIn2D;
                    closestModelIndex = i;
                }
            }

            return closestModelIndex;
        }   /// FindClosestModel

        /// <summary>
        /// Only the targets are set here; the dampers in BeamColor blend the current colours toward
        /// them when theBeamGraphics updates.
        /// </summary>
        protected override void UpdateColors()
        {
            if (IsSelecting)
            {
                theBeamGraphics.BeamColor.innerColor.TargetValue = INNER_CUT_COLOR.ToVector4();
                theBeamGraphics.BeamColor.outerColor.TargetValue = OUTER_CUT_COLOR.ToVector4();
            }
            else
            {
                theBeamGraphics.BeamColor.innerColor.TargetValue = INNER_PASTE_MODEL_COLOR.ToVector4();
                theBeamGraphics.BeamColor.outerColor.TargetValue = OUTER_PASTE_MODEL_COLOR.ToVector4();
            }
        }   /// UpdateColors

        private void UpdateTransform(float timeElapsed)
        {
            // The held model's bounding box is recomputed every frame, so a HeldModel change takes
            // effect at once.
            MetaModel metaModel = ModelManager.theMetaModels[(int)HeldModel];
            BoundingBox modelBoundingBox = ModelHelper.ComputeBoundingBox(metaModel.model, metaModel.bones);
            Vector3 heldObjectDimensions = modelBoundingBox.Max - modelBoundingBox.Min;

            _theBeamTransform.Update(this, timeElapsed, heldObjectDimensions);
        }

        private void ProcessInput()
        {
            // This may call ResetToSky and flip IsSelecting before the branch below reads it.
            UpdateIsSelecting();

            if (IsSelecting)
            {
                // Cut and wiggle carry the highlighted model's position. The else-if chain posts
                // at most one of them per frame.
                if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamCut))
                {
                    _tractorBeamEventArgs.Setup(eTractorBeamEventType.CutModel, HighlightedModel.position);
                    TractorBeamEvents.Post(this, _tractorBeamEventArgs);
                }
                else if(GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamWiggleModel))
                {
                    _tractorBeamEventArgs.Setup(eTractorBeamEventType.WiggleModel, HighlightedModel.position);
                    TractorBeamEvents.Post(this, _tractorBeamEventArgs);
                }
            }
            else
            {
                // Paste carries PastePosition, while the rotations carry FloatingObjectPosition.
                if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamPaste))
                {
                    _tractorBeamEventArgs.Setup(eTractorBeamEventType.PasteModel, PastePosition);
                    TractorBeamEvents.Post(this, _tractorBeamEventArgs);
                }
                else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamRotateAnticlockwise))
                {
                    _tractorBeamEventArgs.Setup(eTractorBeamEventType.RotateAnticlockwise, FloatingObjectPosition);
                    TractorBeamEvents.Post(this, _tractorBeamEventArgs);
                }
                else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamRotateClockwise))
                {
                    _tractorBeamEventArgs.Setup(eTractorBeamEventType.RotateClockwise, FloatingObjectPosition);
                    TractorBeamEvents.Post(this, _tractorBeamEventArgs);
                }

                // Altitude input and the ground-band clamp apply only in placing mode.
                UpdateAltitude();
            }
        }

        private void DrawRemainingModels()
        {
            SpriteFont font = GlobalAccess.TheFontManager.Get(eFont.Small);
            int lineSpacing = font.LineSpacing;

            // The n0 format adds digit group separators and no decimals.
            string primitiveCount = string.Format("{0:n0}", EditorContext.PrimitiveCount);
            _sentance.Length = 0;
            _sentance.Append("(" + primitiveCount + " tris)");

            // The warning is appended only when the count is strictly over the level budget.
            if(EditorContext.PrimitiveCount > GameConstants.MAX_TRIS_PER_LEVEL)
                _sentance.Append(" - You *Must* delete models!");

            Vector2 sentanceSize = font.MeasureString(_sentance);
            Vector2 sentanceAlignmentOffset = TextHelper.GetAlignmentOffset(sentanceSize, eTextAlignment.UpperRight);
            // The same x = 640 upper-right anchor as DrawPositionAndDirection is used, one line
            // spacing lower, so the two lines stack.
            float xOffset = (640f + sentanceAlignmentOffset.X);

            Vector2 sentencePosition = new Vector2(xOffset, GUIDimensions.SAFE_FRAME.Top + lineSpacing);
            FontManager.TheTextSpriteBatch.DrawShadowedText(_sentance, eFont.Small, sentencePosition, GetPrimitiveCountColor(), SHADOW_COLOR, TextHelper.MEDIUM_SHADOW_OFFSETS); 
        }

        private void DrawBoundingBox(MetaModel metaModel, Matrix worldMatrix)
        {
            // Draw the outline.
            BoundingBox modelBoundingBox = ModelHelper.ComputeBoundingBox(metaModel.model, metaModel.bones);
            Vector3 dimensions = modelBoundingBox.Max - modelBoundingBox.Min;
            
            // The anchor is the box centre in X and Z but the box's bottom in Y. For example, Min
            // (-1,0,-2) and Max (3,4,2) give the point (1,0,0), which is added to the world
            // translation.
            Vector3 center = modelBoundingBox.Max + modelBoundingBox.Min;
            center /= 2.0f;
            center.Y = modelBoundingBox.Min.Y;

            worldMatrix.Translation += center;

            // The padding is added to each dimension; the outer cube's larger padding keeps the
            // two outlines apart.
            const float INNER_BOUNDING_BOX_OFFSET = 0.02f;
            _innerBoundingBox.SetScale(dimensions + new Vector3(INNER_BOUNDING_BOX_OFFSET));
            _innerBoundingBox.Draw(worldMatrix, theBeamGraphics.BeamColor.Inner);

            const float OUTER_BOUNDING_BOX_OFFSET = 0.1f;
            _outerBoundingBox.SetScale(dimensions + new Vector3(OUTER_BOUNDING_BOX_OFFSET));
            _outerBoundingBox.Draw(worldMatrix, theBeamGraphics.BeamColor.Outer);
        }   /// DrawBoundingBox

        private static Color GetPrimitiveCountColor()
        {
            // Set up colour values.
            float unitTriangleBudgetUsed = (float)EditorContext.PrimitiveCount / (float)GameConstants.MAX_TRIS_PER_LEVEL;
            // The budget fraction is clamped to 0..1. The hue is then (1 - fraction) * 240: 0
            // triangles gives 240 degrees, half the budget gives 120, and at or over the budget it
            // gives 0.
            MoreMathHelper.ClampToUnitRange(ref unitTriangleBudgetUsed);
            float degrees = (1 - unitTriangleBudgetUsed) * 240.0f;
            Color countColor = Color.Green;
            MoreMathHelper.HSVtoRGB(degrees, 1.0f, 1.0f, ref countColor);

            return countColor;
        }
    }
}
