/*
 * Content reader that builds a SlideBoxContent from a slide box type parsed from the stream,
 * followed by a RemoveOn string. It ignores any existing instance.
 */
using System;
using Core;
using Microsoft.Xna.Framework.Content;

namespace Belmerio
{
    public class SlideBoxReader : ContentTypeReader<SlideBoxContent>
    {
        protected override SlideBoxContent Read(ContentReader input, SlideBoxContent existingInstance)
        {
            // The type is read before the string, so the written content must follow the same
            // order.
            var slideBoxContent = new SlideBoxContent
                                      {
                                          Type = Enum<eSlideBoxType>.Parse(input),
                                          RemoveOn = input.ReadString()
                                      };
            return slideBoxContent;
        }
    }
}
