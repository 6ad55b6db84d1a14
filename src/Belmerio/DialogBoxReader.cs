using Microsoft.Xna.Framework.Content;

namespace Belmerio
{
  /// <summary>
  /// Defines the methods for reading a DialogBoxContent typed Content file by the Content Pipeline.
  /// </summary>
  public class DialogBoxReader : ContentTypeReader<DialogBoxContent>
  {
    /// <summary>
    /// Text with a length longer than this amount will have a newline at the nearest space before the max length is reached.
    /// </summary>
    private const int MAXIMUM_DIALOG_TEXT_LENGTH = 330;

    /// <summary>
    /// Reads a DialogBoxContent typed Content file.
    /// </summary>
    protected override DialogBoxContent Read(ContentReader input, DialogBoxContent existingInstance)
    {
      // A fresh instance is built on every read, so existingInstance is never reused or filled in.
      DialogBoxContent dialogBoxContent = new DialogBoxContent();
      // Speaker must be read before Expression, and both before the text, because this is the
      // order the values sit in the content stream.
      dialogBoxContent.Speaker = Enum<eSpeaker>.Parse(input);
      dialogBoxContent.Expression = Enum<eExpression>.Parse(input);

      string dialogText = input.ReadString();
      // Long text gets a newline at the nearest space before MAXIMUM_DIALOG_TEXT_LENGTH, so the
      // stored Text may differ from the authored string.
      TextHelper.InsertNewLineIfAppropriate(ref dialogText);
      dialogBoxContent.Text = dialogText;

      return dialogBoxContent;
    }
  }
}
