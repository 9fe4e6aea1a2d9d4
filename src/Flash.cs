/// <summary>
/// The scene object "Flash" that GameController keeps: the stage's camera flash, CameraFlash.
/// </summary>
public class Flash : CameraFlash
{
}
