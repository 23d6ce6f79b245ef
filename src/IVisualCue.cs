/// <summary>
/// Something in the world that can show a visual cue (a marker drawing the player to it).
/// </summary>
public interface IVisualCue
{
}
