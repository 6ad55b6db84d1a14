namespace Belmerio.Core
{
    /// <summary>
    /// The deferred renderer, as published through GlobalAccess.TheRenderer.
    /// </summary>
    public interface IDeferredRendererInterface
    {
    }
}
