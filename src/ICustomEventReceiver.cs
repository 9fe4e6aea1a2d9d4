/*
 * Declares members for registering a receiver and for checking and delivering named custom events.
 */
using UnityEngine;

public interface ICustomEventReceiver
{
    void CheckForIllegalCustomEvents();
    void ReceiveEvent(string customEventName);
    bool SubscribesToEvent(string customEventName);
    void RegisterReceiver();
    void UnregisterReceiver();
}
