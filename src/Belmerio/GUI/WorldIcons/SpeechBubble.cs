/*
 * Draws a translucent speech bubble with a type-specific icon above a world entity. Setup builds
 * both sprites, and the icon region depends on the bubble type. Setup must run before Draw,
 * because the ScreenPosition setter writes into the sprites' screen regions. Draw projects the
 * lifted entity position through that setter, then draws the bubble and the icon into the shared
 * fast text batch.
 */
using System;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.WorldIcons
{
    public class SpeechBubble : IWorldIconInterface
    {
        private eSpeechBubbleType _type;

        private int BUBBLE_TEXTURE_X = 416;
        private int BUBBLE_TEXTURE_Y = 448;
        private int BUBBLE_TEXTURE_WIDTH = 80;
        private int BUBBLE_TEXTURE_HEIGHT = 64;
        private int BUBBLE_SCREEN_WIDTH = 80;
        private int BUBBLE_SCREEN_HEIGHT = 64;
        private readonly Vector3 WORLD_OFFSET = new Vector3(0, 1.8f, 0);

        private int ICON_TEXTURE_BREADTH = 32;
        private int ICON_SCREEN_BREADTH = 32;
        private int ICON_SCREEN_OFFSET_Y = 8;
        private int OFFSET_X = -8;
        private int OFFSET_Y = -48;

        private int CONVERSATION_ICON_TEXTURE_X = 384;
        private int CONVERSATION_ICON_TEXTURE_Y = 448;
        private int PRIMARY_MISSION_ICON_TEXTURE_X = 384;
        private int PRIMARY_MISSION_ICON_TEXTURE_Y = 480;

        /// <summary>
        /// Every channel equals alpha; the bubble is dimmer and more transparent than the icon.
        /// </summary>
        private readonly Color BUBBLE_COLOR = new Color(0.35f, 0.35f, 0.35f, 0.35f);
        private readonly Color ICON_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.7f);

        private RegionedSprite _bubble;
        private RegionedSprite _icon;

        private Vector2 _screenPosition = new Vector2();
        public Vector2 ScreenPosition
        {
            get { return _screenPosition; }
            set
            {
                // The stored and returned position already includes ScreenOffset.
                _screenPosition = value + ScreenOffset;

                // Adding 0.5 before truncating rounds positive values, e.g. 100.6 gives 101, and
                // OFFSET_X then gives 93. On Y, 200.4 gives (int)(200.9 - 48) = 152.
                _bubble.screenRegion.X = (int)(_screenPosition.X + 0.5f) + OFFSET_X;
                _bubble.screenRegion.Y = (int)(_screenPosition.Y + 0.5f + OFFSET_Y);

                // (80 - 32) / 2 = 24 centres the icon horizontally, and it sits 8 px below the
                // bubble's top.
                int horizontalOffset = (int)((BUBBLE_SCREEN_WIDTH - ICON_SCREEN_BREADTH) / 2.0f);
                _icon.screenRegion.X = _bubble.screenRegion.X + horizontalOffset;
                _icon.screenRegion.Y = _bubble.screenRegion.Y + ICON_SCREEN_OFFSET_Y;
            }
        }

        public Vector2 ScreenOffset { get; set; }

        public void Setup(eSpeechBubbleType type)
        {
            _type = type;

            SetupBubble();
            SetupIcon();
        }

        public void Draw(Vector3 entityPosition)
        {
            // Assigning through the property moves both sprites; the bubble sits 1.8 units above
            // the entity.
            ScreenPosition = GUIHelper.ComputeIconScreenPosition(entityPosition + WORLD_OFFSET);

            // Draw bubble.
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(GlobalAccess.TheMaterialManager.FontsTexture, _bubble.screenRegion, _bubble.textureRegion, BUBBLE_COLOR);

            // Draw icon.
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(GlobalAccess.TheMaterialManager.FontsTexture, _icon.screenRegion, _icon.textureRegion, ICON_COLOR);
        }

        private void SetupBubble()
        {
            Rectangle textureRegion = new Rectangle(BUBBLE_TEXTURE_X, BUBBLE_TEXTURE_Y, BUBBLE_TEXTURE_WIDTH, BUBBLE_TEXTURE_HEIGHT);
            Rectangle screenRegion = new Rectangle(0, 0, BUBBLE_SCREEN_WIDTH, BUBBLE_SCREEN_HEIGHT);
            Texture2D fontsTexture = Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap;

            _bubble = new RegionedSprite(textureRegion, screenRegion, fontsTexture);
        }

        private void SetupIcon()
        {
            Rectangle textureRegion = getIconTextureRegion();
            Rectangle screenRegion = new Rectangle(0, 0, ICON_SCREEN_BREADTH, ICON_SCREEN_BREADTH);
            Texture2D fontsTexture = Belmerio.Engine.Graphics.MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap;

            _icon = new RegionedSprite(textureRegion, screenRegion, fontsTexture);
        }

        private Rectangle getIconTextureRegion()
        {
            int type_x, type_y;

            // Conversation and Deserter share the conversation icon, and any other type throws.
            switch (_type)
            {
                case eSpeechBubbleType.Conversation:
                case eSpeechBubbleType.Deserter:
                    type_x = CONVERSATION_ICON_TEXTURE_X;
                    type_y = CONVERSATION_ICON_TEXTURE_Y;
                    break;
                case eSpeechBubbleType.PrimaryMission:
                    type_x = PRIMARY_MISSION_ICON_TEXTURE_X;
                    type_y = PRIMARY_MISSION_ICON_TEXTURE_Y;
                    break;
                default: throw new InvalidOperationException("Unknown (" + _type + ") type of eSpeechBubbleType!");
            }

            // Example: PrimaryMission gives a 32 x 32 region at (384, 480).
            return new Rectangle(type_x, type_y, ICON_TEXTURE_BREADTH, ICON_TEXTURE_BREADTH);
        }
    }
}
