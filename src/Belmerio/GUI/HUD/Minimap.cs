/*
 * Draws a HUD map in the top-right of the safe frame, centred on the current officer and rotated
 * by camera yaw, together with an objective distance label. Initialize loads the Minimap effect,
 * places the map and builds a four-vertex clip-space quad, a pulser and the map sprite. Update
 * must run each frame before drawing. It takes the officer's X/Z as the map origin, advances the
 * pulser and picks the label text, font, position and proximity band that DrawSprites and DrawGUI
 * read afterwards. World X and Z become map X and Y at one meter per pixel, and dots are kept
 * within a 68-pixel radius.
 */
using System;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.GUI.HUD {

    public class Minimap {

        public Vector2 Position {
            get { return _position; }
        }


        /// <summary>
        /// Static, so every Minimap shares it; it holds the objective's world X/Z and is set from
        /// outside this class.
        /// </summary>
        public static Vector2 ObjectivePosition {
            get; set;
        }


        public void Initialize(Game inGame) {
            _game = inGame;

            _effect = GlobalAccess.TheStewContentManager.Load<Effect>("Shaders\\Minimap");
            _effect.CurrentTechnique = _effect.Techniques["DrawMinimap"];
            
            SetupPosition();
            SetupVertices();

            _objectivePulser = new Pulser(OBJECTIVE_PULSE_BASE_AMOUNT, OBJECTIVE_PULSE_RANGE, OBJECTIVE_PULSE_DURATION);
            _map = new RegionedSprite(MAP_TEXTURE_REGION, MAP_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
        }

        public void Update(float timeElapsed) {
            // World Y is dropped because the map works in the X/Z plane. This origin is the point
            // DrawDot measures every entity from.
            Vector3 playerPosition = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position;
            _originPosition = new Vector2(playerPosition.X, playerPosition.Z);
            _objectivePulser.Update(timeElapsed);
            UpdateObjectiveDistanceText();
        }
        
        /// <summary>
        /// Submits the map background first, then non-hostile dots, the objective icon and the live
        /// hostiles.
        /// </summary>
        public void DrawSprites(SpriteBatch spriteBatch) {
            DrawMap(spriteBatch);
            DrawNonHostiles(spriteBatch, GlobalAccess.TheScene.NonHostiles);
            DrawObjectives(spriteBatch);
            DrawHostiles(spriteBatch, GlobalAccess.TheScene.Hostiles);
        }
        
        public void DrawGUI() {
            Color color;

            // Reads the band chosen by the last Update. Only the Far band pulses: it multiplies
            // the objective colour's RGB by the pulser value and keeps alpha at 1.
            switch (_proximityToObjective) {

                case eProximityToObjective.Far: 

                    color = new Color(new Vector4(HudManager.MINIMAP_OBJECTIVE_COLOR.ToVector3() * _objectivePulser.Value, 1.0f));
                    GlobalAccess.TheFontManager.DrawString(_font, _objectiveText, _textPosition, color);

                    break;


                case eProximityToObjective.Medium:

                    GlobalAccess.TheFontManager.DrawString(_font, _objectiveText, _textPosition, HudManager.MINIMAP_MEDIUM_PROXIMITY_TEXT_COLOR);

                    break;


                case eProximityToObjective.Near:

                    GlobalAccess.TheFontManager.DrawString(_font, _objectiveText, _textPosition, HudManager.MINIMAP_NEAR_TEXT_COLOR);

                    break;

            }
        }


        /// <summary>
        /// Offset from the map's top-left to its centre, (80,80).
        /// </summary>
        private readonly Vector2 MAP_CENTRE_OFFSET_IN_PIXELS = new Vector2(MAP_SIZE_IN_PIXELS / 2.0f);
        private const float METERS_PER_PIXEL = 1.0f;
        
        public const int MAP_SIZE_IN_PIXELS = 160;
        private const int HALF_MAP_SIZE_IN_PIXELS = MAP_SIZE_IN_PIXELS / 2;
        
        /// <summary>
        /// Radius in pixels, measured from the map centre, inside which dots may appear. IsVisible
        /// compares it squared to avoid a square root.
        /// </summary>
        private const int MAP_CLAMP_SIZE_IN_PIXELS = 68;
        private const int MAP_CLAMP_SIZE_IN_PIXELS_SQUARED = (MAP_CLAMP_SIZE_IN_PIXELS * MAP_CLAMP_SIZE_IN_PIXELS);
        
        private static float OBJECTIVE_NEAR_DISTANCE_IN_METERS = 70;
        private static float OBJECTIVE_FAR_DISTANCE_IN_METERS = 250;

        private readonly Color MAP_COLOR = GUIHelper.DARK_ADDITIVE_COLOR;

        public const int MINIMAP_SAFE_FRAME_OVERLAP = 2;
        private static readonly Rectangle MAP_TEXTURE_REGION = new Rectangle(0, 0, MAP_SIZE_IN_PIXELS, MAP_SIZE_IN_PIXELS);
        private static readonly Rectangle MAP_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - MAP_SIZE_IN_PIXELS + MINIMAP_SAFE_FRAME_OVERLAP, GUIDimensions.SAFE_FRAME.Top - MINIMAP_SAFE_FRAME_OVERLAP, MAP_SIZE_IN_PIXELS, MAP_SIZE_IN_PIXELS);

        private readonly Rectangle OBJECTIVE_ICON_NEAR_TEXTURE_REGION = new Rectangle(256, 480, 16, 16);
        private readonly Rectangle OBJECTIVE_ICON_FAR_TEXTURE_REGION = new Rectangle(256, 496, 16, 16);
        
        private static readonly Vector2 OBJECTIVE_ICON_SCREEN_SIZE = new Vector2(16.0f);
        private readonly Vector2 OBJECTIVE_ICON_ORIGIN = OBJECTIVE_ICON_SCREEN_SIZE * 0.5f;

        public const float OBJECTIVE_PULSE_BASE_AMOUNT = 0.8f;
        public const float OBJECTIVE_PULSE_RANGE = 0.4f;
        public const float OBJECTIVE_PULSE_DURATION = 0.5f;
        
        private static readonly Vector2 DEFAULT_ICON_SCREEN_SIZE = new Vector2(16.0f);
        private readonly Vector2 DEFAULT_ICON_ORIGIN = DEFAULT_ICON_SCREEN_SIZE * 0.5f;
        /// <summary>
        /// The second UV set spans 0 to 80/256 = 0.3125 of its texture in both directions.
        /// </summary>
        private readonly Vector4 SILHOUETTE_UVS = new Vector4(0.0f, 0.0f, (HALF_MAP_SIZE_IN_PIXELS / 256.0f), (HALF_MAP_SIZE_IN_PIXELS / 256.0f));
        private readonly Color DEFAULT_DOT_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        
        /// <summary>
        /// Distances are rounded to the nearest multiple of this before banding and display.
        /// </summary>
        private static int ROUNDING_INTERVAL = 5;
        private readonly Vector2 TEXT_OFFSET = new Vector2(2, -2);
        private readonly MinimapVertex[] _vertexArray = new MinimapVertex[4];

        private Game _game;

        private VertexBuffer _vertexBuffer;
        private Effect _effect;
        
        private Vector2 _originPosition;
        private Vector2 _position;
        private Vector2 _textPosition;

        private Pulser _objectivePulser;
        private eProximityToObjective _proximityToObjective = eProximityToObjective.Medium;
        private readonly StringBuilder _objectiveText = new StringBuilder(64);
        private eFont _font;
        /// <summary>
        /// This sprite has no texture until Initialize replaces it with one that uses the HUD
        /// material's diffuse map.
        /// </summary>
        private RegionedSprite _map = new RegionedSprite(MAP_TEXTURE_REGION, MAP_SCREEN_REGION);


        /// <summary>
        /// Uses the same formula as MAP_SCREEN_REGION: the right edge sits 2 pixels past the safe
        /// frame's right and the top edge 2 pixels above its top.
        /// </summary>
        private void SetupPosition() {
            _position = new Vector2(GUIDimensions.SAFE_FRAME.Right - MAP_SIZE_IN_PIXELS + MINIMAP_SAFE_FRAME_OVERLAP, GUIDimensions.SAFE_FRAME.Top - MINIMAP_SAFE_FRAME_OVERLAP);
        }

        private void SetupVertices() {
            Vector2 upperLeft, lowerRight;

            // Turns pixels into clip space for a fixed GUIDimensions (1280x720) target, ignoring
            // the real back-buffer size.
            upperLeft = new Vector2(_position.X / (float)GUIDimensions.WIDTH, _position.Y / (float)GUIDimensions.HEIGHT);

            // Maps 0..1 to -1..1, then flips Y because clip-space Y grows upward. Example: x=960
            // on a 1280-wide target gives 0.75, which becomes 0.5.
            upperLeft = (upperLeft * 2.0f) - new Vector2(1.0f);
            upperLeft.Y *= -1.0f;

            // A clip-space width of 0.25 equals 160 pixels on a 1280-wide target (0.25 / 2 *
            // 1280), which matches MAP_SIZE_IN_PIXELS. The height is 160 / 720 * 2, about 0.444,
            // and is subtracted because Y points up.
            lowerRight = new Vector2(upperLeft.X + 0.25f, upperLeft.Y - ((MAP_SIZE_IN_PIXELS / (float)GUIDimensions.HEIGHT) * 2.0f));

            // Upper left
            _vertexArray[0] = new MinimapVertex(new Vector3(upperLeft.X, upperLeft.Y, 0), new Vector2(0.0f, 0.0f), new Vector2(SILHOUETTE_UVS.X, SILHOUETTE_UVS.Y));

            // Upper right
            _vertexArray[1] = new MinimapVertex(new Vector3(lowerRight.X, upperLeft.Y, 0), new Vector2(1.0f, 0.0f), new Vector2(SILHOUETTE_UVS.Z, SILHOUETTE_UVS.Y));

            // Lower left
            _vertexArray[2] = new MinimapVertex(new Vector3(upperLeft.X, lowerRight.Y, 0), new Vector2(0.0f, 1.0f), new Vector2(SILHOUETTE_UVS.X, SILHOUETTE_UVS.W));

            // Lower right
            _vertexArray[3] = new MinimapVertex(new Vector3(lowerRight.X, lowerRight.Y, 0), new Vector2(1.0f, 1.0f), new Vector2(SILHOUETTE_UVS.Z, SILHOUETTE_UVS.W));

            // The quad is written once, from Initialize only, since the map's screen position does
            // not change.
            _vertexBuffer = new VertexBuffer(_game.GraphicsDevice, typeof(MinimapVertex), _vertexArray.Length, BufferUsage.WriteOnly);
            _vertexBuffer.SetData<MinimapVertex>(_vertexArray, 0, _vertexArray.Length);
        }

        private void UpdateObjectiveDistanceText() {
            Vector2 deltaPosition = ObjectivePosition - _originPosition, textSize;
            float distance = deltaPosition.Length();
            // Rounds to the nearest 5 m by adding half the interval and truncating. Example: 123.4
            // gives (123.4 + 2.5) / 5 = 25.18, which truncates to 25, so 125. 252.4 rounds to 250
            // and stays Medium, while 253 rounds to 255 and becomes Far.
            int roundedDistance = (int)((distance + ROUNDING_INTERVAL * 0.5f) / ROUNDING_INTERVAL) * ROUNDING_INTERVAL;

            // Clears the text but keeps the builder's buffer for reuse on every frame.
            _objectiveText.Length = 0;
            
            // Bands: above 250 m is Far, above 70 m up to 250 m is Medium, and 70 m or less is
            // Near.
            if (roundedDistance > OBJECTIVE_FAR_DISTANCE_IN_METERS) {
                _proximityToObjective = eProximityToObjective.Far;
                _objectiveText.Append("(Follow objective)");
                _font = eFont.Small;
                textSize = GlobalAccess.TheFontManager.Get(_font).MeasureString(_objectiveText);
                _textPosition = _position + new Vector2(HALF_MAP_SIZE_IN_PIXELS, MAP_SIZE_IN_PIXELS) + TEXT_OFFSET;
                // Far and Near labels are right-aligned to the safe frame's right edge, just below
                // the map.
                _textPosition.X = GUIDimensions.SAFE_FRAME.Right - textSize.X;                
            } else if (roundedDistance > OBJECTIVE_NEAR_DISTANCE_IN_METERS) {
                _proximityToObjective = eProximityToObjective.Medium;
                _objectiveText.AppendNumber(roundedDistance);
                _objectiveText.Append("m");
                _font = eFont.Labels;
                textSize = GlobalAccess.TheFontManager.Get(_font).MeasureString(_objectiveText);
                // Zeroing Y means the halving below centres the label only horizontally under the
                // map's centre. Vertically it stays at the map's bottom plus TEXT_OFFSET.
                textSize.Y = 0;
                _textPosition = _position + new Vector2(HALF_MAP_SIZE_IN_PIXELS, MAP_SIZE_IN_PIXELS) - (textSize * 0.5f) + TEXT_OFFSET;
            } else {
                _proximityToObjective = eProximityToObjective.Near;
                _objectiveText.Append("(Near objective)");
                _font = eFont.Small;
                textSize = GlobalAccess.TheFontManager.Get(_font).MeasureString(_objectiveText);
                _textPosition = _position + new Vector2(HALF_MAP_SIZE_IN_PIXELS, MAP_SIZE_IN_PIXELS) + TEXT_OFFSET;
                _textPosition.X = GUIDimensions.SAFE_FRAME.Right - textSize.X;                
            }
        }

        private void DrawMap(SpriteBatch spriteBatch) {
            _map.Draw(spriteBatch, MAP_COLOR);
        }

        private void DrawNonHostiles(SpriteBatch spriteBatch, System.Collections.Generic.List<IBaseEntityInterface> nonHostiles) {
            foreach (IBaseEntityInterface entity in nonHostiles) { 
                DrawDot(spriteBatch, new Vector2(entity.Position.X, entity.Position.Z), entity.IconTextureRegion, DEFAULT_ICON_SCREEN_SIZE, DEFAULT_ICON_ORIGIN, DEFAULT_DOT_COLOR, eMinimapDotBehaviour.VanishAtEdge);
            }
        }

        private void DrawObjectives(SpriteBatch spriteBatch) {
            Rectangle textureRegion = OBJECTIVE_ICON_FAR_TEXTURE_REGION;
            // Uses the same pulsing colour as the Far label. The near icon region is chosen only
            // in the Near band.
            Color objectiveColor = new Color(new Vector4(HudManager.MINIMAP_OBJECTIVE_COLOR.ToVector3() * _objectivePulser.Value, 1.0f));

            if (_proximityToObjective == eProximityToObjective.Near) {
                textureRegion = OBJECTIVE_ICON_NEAR_TEXTURE_REGION;
            }
            DrawDot(spriteBatch, ObjectivePosition, textureRegion, OBJECTIVE_ICON_SCREEN_SIZE, OBJECTIVE_ICON_ORIGIN, objectiveColor, eMinimapDotBehaviour.ClampToEdge);
        }

        private void DrawHostiles(SpriteBatch spriteBatch, System.Collections.Generic.List<IBaseEntityInterface> hostiles) {
            foreach (IBaseEntityInterface entity in hostiles) { 
                if (entity.IsAlive) {
                    DrawDot(spriteBatch, new Vector2(entity.Position.X, entity.Position.Z), entity.IconTextureRegion, DEFAULT_ICON_SCREEN_SIZE, DEFAULT_ICON_ORIGIN, DEFAULT_DOT_COLOR, eMinimapDotBehaviour.VanishAtEdge);
                }
            }
        }

        /// <summary>
        /// Converts a world X/Z position to a map offset from the officer and rotates it by camera
        /// yaw. It then either drops the dot or pulls it onto the rim, and draws a new sprite at
        /// the resulting pixel. VanishAtEdge dots outside the 68-pixel radius are skipped. Other
        /// dots are moved to radius 67, which passes IsVisible since 67² ≤ 68².
        /// </summary>
        private void DrawDot(SpriteBatch spriteBatch, Vector2 entityPosition, Rectangle textureRegion, Vector2 screenSize, Vector2 origin, Color color, eMinimapDotBehaviour minimapDotBehaviour) {
            // Calculate dot position in minimap space.
            Vector2 deltaPosition = (entityPosition - _originPosition) / METERS_PER_PIXEL;
            
            // Apply camera orientation.
            Matrix mapRotation = Matrix.CreateRotationZ(GlobalAccess.TheCamera.GetData().Yaw);
            Vector2 mapPosition = Vector2.Transform(deltaPosition, mapRotation) / METERS_PER_PIXEL;

            // Restrain the dot in the map.
            if (minimapDotBehaviour != eMinimapDotBehaviour.VanishAtEdge && !(IsVisible(mapPosition))) {
                ClampToEdge(ref mapPosition);
            }


            if (IsVisible(mapPosition)) {
                Vector2 screenPosition;
                Rectangle screenRegion;
                RegionedSprite sprite;

                // Example: a mapPosition of (10,-20) with the 8-pixel default origin puts the
                // sprite's top-left at _position + (80 - 8 + 10, 80 - 8 - 20) = _position +
                // (82,52). The +0.5 below rounds non-negative coordinates to the nearest pixel
                // before the int cast.
                screenPosition = _position + MAP_CENTRE_OFFSET_IN_PIXELS - origin + mapPosition;
                screenRegion = new Rectangle((int)(screenPosition.X + 0.5f), (int)(screenPosition.Y + 0.5f), (int)(screenSize.X), (int)(screenSize.Y));
                sprite = new RegionedSprite(textureRegion, screenRegion, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
                sprite.Draw(spriteBatch, color);
            }
        }


        /// <summary>
        /// Scales the offset to length 67 while keeping its direction. A zero offset is left
        /// unchanged instead of being normalized.
        /// </summary>
        private static void ClampToEdge(ref Vector2 offsetFromCentre) {
            if (offsetFromCentre != Vector2.Zero) {
                offsetFromCentre.Normalize();
                offsetFromCentre *= (MAP_CLAMP_SIZE_IN_PIXELS - 1);
            }
        }

        private static bool IsVisible(Vector2 dotPosition) {
            return (dotPosition.LengthSquared() <= MAP_CLAMP_SIZE_IN_PIXELS_SQUARED);
        }
    }
}
