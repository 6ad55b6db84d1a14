/*
 * Contract for a searchable world object with a position, a drop type and a full flag. It is
 * initialized with a world icon label, updated each frame, labelled, queued for drawing and
 * opened.
 */
namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;

    public interface ISearchableInterface
    {
        Vector3 Position { get; set; }
        eDropType DropType { get; set; }
        bool Full { get; set; }

        void Initialize(IWorldIconInterface label);

        void ResetTimer();

        void Update(float timeElapsed);

        void DrawLabel();

        /// <summary>
        /// worldMatrix is passed by ref, so the Matrix struct is not copied on the call.
        /// </summary>
        void AddToModelQueue(ref Matrix worldMatrix);

        void Open();
        bool IsOpening();
    }
}
