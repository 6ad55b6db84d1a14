/*
 * Text layout helpers for sprite fonts: word wrapping by measured width, three preset arrays of
 * shadow offsets, edits to dialog strings around a closing bracket, and alignment offsets. The
 * wrapper reuses two static string builders, so calls to it must not overlap. GetAlignmentOffset
 * combines two switches that map each of nine alignments to a fraction of the measured width and
 * height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace Belmerio
{
    public static class TextHelper
    {
        private static readonly StringBuilder _stringBuilder = new StringBuilder();
        private static readonly StringBuilder _tempStringBuilder = new StringBuilder();

        // Warning: Super slow.
        public static void SLOW_WrapText(SpriteFont spriteFont, StringBuilder text, float maxLineWidth)
        {
            // Splitting on single spaces means consecutive spaces produce empty words, and
            // newlines already in the text are not treated as breaks.
            var words = text.ToString().Split(' ');

            _stringBuilder.Length = 0;

            foreach (var word in words)
            {
                _tempStringBuilder.Length = 0;
                _tempStringBuilder.Append(_stringBuilder);
                _tempStringBuilder.Append(" ");
                _tempStringBuilder.Append(word);

                // MeasureString reports the widest line, and earlier lines already fit, so in
                // effect this checks the current line with the candidate word added.
                var size = spriteFont.MeasureString(_tempStringBuilder.ToString());

                // The test is strictly less than, so a line exactly maxLineWidth wide wraps. A
                // word too wide on its own is still placed whole on a new line, and if the first
                // word is too wide the result starts with a newline.
                if (size.X < maxLineWidth)
                {
                    _stringBuilder.Append(word);
                    _stringBuilder.Append(" ");
                }
                else
                {
                    _stringBuilder.Append("\n");
                    _stringBuilder.Append(word);
                    _stringBuilder.Append(" ");
                }
            }

            // The caller's builder is overwritten in place, and the result keeps a trailing space
            // after the last word.
            text.Length = 0;
            text.Append(_stringBuilder);
        }

        public static readonly Vector2[] SMALL_SHADOW_OFFSETS = new[]
                                                                    {
                                                                        new Vector2(1, 1)
                                                                    };
        public static readonly Vector2[] MEDIUM_SHADOW_OFFSETS = new[]
                                                                     {
                                                                         new Vector2(-1, 1),
                                                                         new Vector2(1, 1)
                                                                     };
        public static readonly Vector2[] LARGE_SHADOW_OFFSETS = new[]
                                                                    {
                                                                        new Vector2(-1, -1),
                                                                        new Vector2(2, 2)
                                                                    };

        /// <summary>
        /// If any "] " exists, only those are replaced and the space is dropped; otherwise every
        /// bare "]" gets a newline after it. For example, "[A] Go" becomes "[A]\nGo".
        /// </summary>
        public static void InsertNewLineIfAppropriate(ref string dialogText)
        {
            const string CLOSING_BRACKET_AND_SPACE = "] ";
            
            if (dialogText.Contains(CLOSING_BRACKET_AND_SPACE))
            {
                dialogText = dialogText.Replace(CLOSING_BRACKET_AND_SPACE, "]\n");
            }
            else if (dialogText.Contains("]"))
            {
                dialogText = dialogText.Replace("]", "]\n");
            }
        }

        /// <summary>
        /// Commissar text gets no quotation marks. For other speakers, the opening quote goes two
        /// characters past the first ']', skipping the bracket and the separator after it, and a
        /// closing quote is appended: "[A]\nGo" becomes "[A]\n\"Go\"". With no ']' after index 0,
        /// the whole text is quoted.
        /// </summary>
        public static void InsertSpeechMarksIfAppropriate(eSpeaker speaker, ref string dialogText)
        {
            var includeSpeechMarks = speaker != eSpeaker.Commissar;
            if (includeSpeechMarks)
            {
                var index = dialogText.IndexOf(']');

                if (index > 0)
                {
                    // Math.Min keeps the insert in range when the bracket is last: "[A]" has its
                    // bracket at index 2 and length 3, so it becomes "[A]\"\"".
                    dialogText = dialogText.Insert(System.Math.Min(index + 2, dialogText.Length), "\"");
                    dialogText = dialogText + "\"";
                }
                else
                {
                    dialogText = "\"" + dialogText + "\"";
                }
            }
        }

        /// <summary>
        /// Shifts the draw position so the chosen anchor of the text lands on it. For example, size
        /// (100, 40) gives (-50, -20) for Centre and (-100, -40) for LowerRight.
        /// </summary>
        public static Vector2 GetAlignmentOffset(Vector2 size, eTextAlignment alignment)
        {
            return new Vector2
            {
                X = GetHorizontalAlignment(alignment, size.X),
                Y = GetVerticalAlignment(alignment, size.Y)
            };
        }

        /// <summary>
        /// Alignments outside the listed cases return 0, the same as left or upper.
        /// </summary>
        private static float GetHorizontalAlignment(eTextAlignment alignment, float width)
        {
            var horizontalAlignment = 0f;

            switch (alignment)
            {
                case eTextAlignment.UpperLeft:
                case eTextAlignment.Left:
                case eTextAlignment.LowerLeft:
                    horizontalAlignment = 0;
                    break;

                case eTextAlignment.Upper:
                case eTextAlignment.Centre:
                case eTextAlignment.Lower:
                    horizontalAlignment = -(width / 2f);
                    break;

                case eTextAlignment.UpperRight:
                case eTextAlignment.Right:
                case eTextAlignment.LowerRight:
                    horizontalAlignment = -width;
                    break;
            }

            return horizontalAlignment;
        }

        private static float GetVerticalAlignment(eTextAlignment alignment, float height)
        {
            var verticalAlignment = 0f;

            switch (alignment)
            {
                case eTextAlignment.UpperLeft:
                case eTextAlignment.Upper:
                case eTextAlignment.UpperRight:
                    verticalAlignment = 0;
                    break;

                case eTextAlignment.Left:
                case eTextAlignment.Centre:
                case eTextAlignment.Right:
                    verticalAlignment = -(height / 2f);
                    break;

                case eTextAlignment.LowerLeft:
                case eTextAlignment.Lower:
                case eTextAlignment.LowerRight:
                    verticalAlignment = -height;
                    break;
            }

            return verticalAlignment;
        }
    }
}
