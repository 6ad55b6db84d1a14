/*
 * Holds three flags for a model instance: whether it is instanced, and whether it gets a random
 * scale or a random tint. Setup sets all three together.
 */
namespace Belmerio.Core
{
    public struct ModelInstanceProperties
    {
        public bool IsInstanced;
        public bool IsRandomlyScaled;
        public bool IsRandomlyTinted;

        public void Setup(bool isInstanced, bool isRandomlyScaled, bool isRandomlyTinted)
        {
            IsInstanced = isInstanced;
            IsRandomlyScaled = isRandomlyScaled;
            IsRandomlyTinted = isRandomlyTinted;
        }
    }
}
