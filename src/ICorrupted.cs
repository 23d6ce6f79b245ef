/// <summary>
/// A scene object that shows or hides its corrupted look.
/// </summary>
public interface ICorrupted
{
}
