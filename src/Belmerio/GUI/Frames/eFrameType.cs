using System.Linq;

namespace Belmerio.GUI.Frames
{
    /// <summary>
    /// Each different design of a GUI Frame has its own frame type.
    /// When you load a graphic.sif file for a particular Frame from the 
    /// HUD Editor, it overwrites all the nodes in the current Frame in 
    /// memory with similarly named nodes in the graphic.sif document, no matter
    /// what their frameType attribute says. This means that if you change
    /// its frame type to something else, it might cease to function properly
    /// if you don't also move the nodes accordingly (such as altering a DialogBoxFace
    /// to look completely different)
    /// </summary>
    public enum eFrameType
    {
        /// <summary>
        /// Nodes load by name regardless of frameType, so a value here says which design a Frame is
        /// meant to have. Values sit in declared order starting at zero, so reordering shifts any
        /// stored numeric value.
        /// </summary>
        DialogBoxText,
        DialogBoxFace,
        NarrativeBoxBeam,
        IntermissionBoxStartOfMissionBeam,
        IntermissionBoxNameOfLocationBeam,
        IconFace
    }
}
