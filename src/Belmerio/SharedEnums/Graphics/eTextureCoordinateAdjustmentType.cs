namespace Belmerio.SharedEnums.Graphics
{
    /// <summary>
    /// Ways to adjust texture coordinates; None is zero, so it is the default.
    /// </summary>
    public enum eTextureCoordinateAdjustmentType
    {
        None,
        FromWorldPosition,
        PseudoRandom,
        PseudoRandomOneMeterIncrements,
        TileAcrossWorld
    }
}
