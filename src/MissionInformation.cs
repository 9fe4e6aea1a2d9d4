/*
 * Base event message: a category tag plus free-form arguments, read by missions.
 */
using UnityEngine;

public class MissionInformation {
	public enum Type {
		Touch,
		Miss,
		Timeout,
		PowerUp,
		LosePowerup,
		Customization,
		Level
	}

	public Type InfoType;
	public object[] arguments;
}
