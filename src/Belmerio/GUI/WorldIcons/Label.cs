/*
 * Draws a button prompt above a world entity: a talk prompt with the entity's name, or a search
 * prompt. Setup or SetupAsSearchable picks the type and fills the text. Draw then projects the
 * entity's world position to a clamped screen position on every call and adds ScreenOffset.
 */
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.WorldIcons
{
    public class Label : IWorldIconInterface
    {
        /// <summary>
        /// Lifts the talk prompt 1.35 units up the world Y axis.
        /// </summary>
        protected readonly Vector3 NPC_WORLD_OFFSET = new Vector3(0, 1.35f, 0);

        protected eLabelType _labelType;
        protected StringBuilder _text = new StringBuilder();
        protected Color _entityNameColor = Color.White;
        protected StringBuilder _entityName;

        public Vector2 ScreenPosition { get; set; }
        public Vector2 ScreenOffset { get; set; }

        public void Setup(eLabelType labelType, IBaseEntityInterface baseEntity)
        {
            _labelType = labelType;

            // Types other than TalkWith leave the text empty and keep any earlier entity name.
            _text.Length = 0;

            switch (labelType)
            {
                case eLabelType.TalkWith:
                    _text.Append(LocalizationHelper.GetStringBuilder(eTextTag.LabelTalkWith));
                    _entityName = baseEntity.Name;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Does not touch the stored entity name, which the search prompt never draws.
        /// </summary>
        public virtual void SetupAsSearchable()
        {
            _labelType = eLabelType.Search;

            _text.Length = 0;
            _text.Append(LocalizationHelper.GetStringBuilder(eTextTag.LabelSearch));
        }

        public void Draw(Vector3 entityPosition)
        {
            switch (_labelType)
            {
                case eLabelType.TalkWith:
                    // ScreenPosition is overwritten on every draw, so only ScreenOffset lasts
                    // between frames.
                    ScreenPosition = GUIHelper.ComputeClampedLabelScreenPosition(entityPosition + NPC_WORLD_OFFSET);
                    ButtonLabelHelper.DrawTalkWithButton(eButtonType.AButton, _text, _entityName, ScreenPosition + ScreenOffset);
                    break;
                case eLabelType.Search:
                // Search and any unhandled type use the entity position without a vertical lift.
                default:
                    ScreenPosition = GUIHelper.ComputeClampedLabelScreenPosition(entityPosition);
                    ButtonLabelHelper.DrawButton(eButtonType.AButton, _text, ScreenPosition + ScreenOffset);
                    break;
            }
        }
    }
}
