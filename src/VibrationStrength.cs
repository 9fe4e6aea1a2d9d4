/// <summary>
/// Enumerates three vibration levels, numbered None 0, Medium 1 and Strong 2.
/// </summary>
public enum VibrationStrength
{
    None,
    Medium,
    Strong
}
