using UnityEngine;

public partial class InputController
{
    /// <summary>
    /// Debug builds log every joystick button pressed this frame, so a new pad's layout can be
    /// read off the log.
    /// </summary>
    private void DebugInput()
    {
        if (!Debug.isDebugBuild)
            return;

        for (int i = 1; i <= Input.GetJoystickNames().Length && i <= 4; i++)
        {
            for (int j = 0; j <= 15; j++)
            {
                if (Input.GetKeyDown(GetKeyCode(i, j)))
                    Debug.Log("joystick " + i + " button " + j);
            }
        }
    }
}
