/*
 * Tractor beam events for cutting, pasting and resizing lights, editing models and categories,
 * rotating, raising, lowering, menu navigation, moving and errors.
 */
namespace Belmerio
{
    // 16
    public enum eTractorBeamEventType
    {
        CutLight,
        PasteLight,
        IncreaseLightDiameter,
        DecreaseLightDiameter,
        CutModel,
        PasteModel,
        WiggleModel,
        ChangeModel,
        ChangeCategory,
        RotateClockwise,
        RotateAnticlockwise,
        Lower,
        Raise,
        MenuNavigate,
        Move,
        Error,
    }
}
