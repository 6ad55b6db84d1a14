/*
 * Six facial expressions, declared in alphabetical order from Anger to Surprise.
 */
namespace Belmerio
{
    public enum eExpression
    {
        Anger,
        Disgust,
        Fear,
        Joy,
        Sadness,
        Surprise
    }
}
