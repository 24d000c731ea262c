using System.Collections.Generic;

/// <summary>
/// Hands notifications to the registered observers that listen for them. The ids an observer
/// listens for are read once, when it registers.
/// </summary>
public class MessageCenter : Singleton<MessageCenter>
{
    private readonly List<IObserver> observers = new List<IObserver>();
    private readonly Dictionary<IObserver, List<uint>> listens = new Dictionary<IObserver, List<uint>>();

    public void Initialize()
    {
        observers.Clear();
        listens.Clear();
    }

    public void Register(IObserver observer)
    {
        if (observer == null || listens.ContainsKey(observer))
        {
            return;
        }
        listens.Add(observer, observer.NotificationRegister() ?? new List<uint>());
        observers.Add(observer);
        observer.OnRegister();
    }

    public void Remove(IObserver observer)
    {
        if (observer == null || !listens.Remove(observer))
        {
            return;
        }
        observers.Remove(observer);
        observer.OnRemove();
    }

    public void SendNotification(uint msgID, params object[] content)
    {
        if (content == null)
        {
            content = new object[0];
        }
        // A copy: handlers may open and close screens, which registers and removes observers.
        foreach (IObserver observer in observers.ToArray())
        {
            // A destroyed screen drops out.
            if (observer is UnityEngine.Object && (UnityEngine.Object)observer == null)
            {
                listens.Remove(observer);
                observers.Remove(observer);
                continue;
            }
            List<uint> ids;
            if (listens.TryGetValue(observer, out ids) && ids.Contains(msgID))
            {
                observer.NotificationHandle(msgID, content);
            }
        }
    }
}
