using System;

/// <summary>
/// Game events that others may listen to. OnRotate, OnDoorOpen and OnWin are called directly, so
/// they are never null; the others go through SafeEventCall.
/// </summary>
public class EventManager {
    private static EventManager instance;

    public static EventManager Instance {
        get { return instance ?? (instance = new EventManager()); }
    }

    public Action<bool, float> OnRotate = delegate { };
    public Action OnDoorOpen = delegate { };
    public Action<bool> OnWin = delegate { };
    public Action OnLooseHeart;
    public Action OnGetCado;
    public Action OnLooseCado;
    public Action OnGetHeart;

    public void SafeEventCall(Action gameEvent) {
        if(gameEvent != null)
            gameEvent();
    }
}
