/// <summary>
/// Marks a Mission class for MissionController's discovery; the ID comes from the class name.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public sealed class AutoDiscoverMission : System.Attribute {
}
