/*
 * Contract for a scene. On top of the world-drawing stages, it adds hostile and non-hostile entity
 * lists, the closest interactive entity and searchable within range, world-icon and debug drawing,
 * and instanced model adds.
 */
namespace Belmerio.Core
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    public interface ISceneInterface : IDrawWorldInterface
    {
        IBaseEntityInterface ClosestInteractiveEntityWithinRange { get; }
        ISearchableInterface ClosestSearchableWithinRange { get; }

        List<IBaseEntityInterface> Hostiles { get; }
        List<IBaseEntityInterface> NonHostiles { get; }

        void DrawWorldIcons(IGUI_LightManagerInterface guiLightManager);

        void DrawDebugInformation();

        /// <summary>
        /// Adds one instance of the given model type, placed by its world transform matrix.
        /// </summary>
        void AddInstancedModel(eModelType model, Matrix worldTransform);
    }
}
