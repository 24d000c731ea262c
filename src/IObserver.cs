using System;
using System.Collections.Generic;

/// <summary>
/// Observers are notified when they are registered or removed, and can also subscribe to message
/// IDs.
/// </summary>
public interface IObserver 
{
	//override these methods to listen for events
	void OnRegister();
	void OnRemove();
    //if you use the notifications system (instead of simply overriding OnRegister() and OnRemove()
    //you can use NotificationRegister() to tell the Observer's Observable which notifications this wants to listen for
    //you can use NotificationHandle() to respond to a certain notification
    List<uint> NotificationRegister();
	void NotificationHandle(uint msgID, params object[] content);
}
