/// <summary>
/// The view of a tile that plays its own animation when it acts, such as a maker.
/// </summary>
public class AnimationTileView : TileView
{
}
