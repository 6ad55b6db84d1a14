/*
 * XNA content reader that rebuilds a dialog menu box from compiled content. It reads the fields in
 * a fixed order: speaker, expression, topic, buy flag, branches and repeat flag. This order must
 * match the order in which they were written.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace Belmerio
{
    /// <summary>
    /// Defines how to read the pipeline construct in runtime. NOTE: This type is instantiated in runtime. 
    /// </summary>
    public class MenuBoxReader : ContentTypeReader<MenuBoxContent>
    {
        private const int MAXIMUM_TOPIC_LENGTH = 80;

        protected override MenuBoxContent Read(ContentReader input, MenuBoxContent existingInstance)
        {
            // A new instance is built on every read; existingInstance is not used.
            MenuBoxContent menuBoxContent = new MenuBoxContent
            {
                Speaker = Enum<eSpeaker>.Parse(input),
                Expression = Enum<eExpression>.Parse(input)
            };

            string topic = input.ReadString();
            // Passed by ref, so the topic may be replaced with a version containing line breaks.
            TextHelper.InsertNewLineIfAppropriate(ref topic);

            menuBoxContent.Topic = topic;
            menuBoxContent.HasBuyButton = input.ReadBoolean();
            // Reads the branch dictionary through the content pipeline's reader for that type.
            menuBoxContent.Branches = input.ReadObject<Dictionary<string, List<DialogBoxContent>>>();
            menuBoxContent.RepeatsChoices = input.ReadBoolean();

            return menuBoxContent;
        }
    }
}
