/*
 * Abstract base through which RotateScript reads a wave's speed and through which a wave can be
 * ended with Exit.
 */
using UnityEngine;

public abstract class CrowdWaveScript_Base : MonoBehaviour {
    public abstract float GetOverallSpeed();
    public abstract void Exit();
}
