/*
 * Applies the default event outcome first, then adds its listed actions and events to the roll
 * pools; AddActions and AddEvents skip any entry already present.
 */
using UnityEngine;

[System.Serializable]
public class EventUnlockingEvent : PlanetEventBase, IPlanetEvent
{
    [Header("Events Unlocked")]
    public PoolVariable[] unlocksActions;
    public PoolVariable[] unlocksEvents;
    
    public new void OnPicked()
    {
        base.OnPicked();
        
        if (unlocksActions.Length > 0)
        {
            GameManager.gameManager.actionManager.AddActions(ref unlocksActions);
        }
        if (unlocksEvents.Length > 0)
        {
            GameManager.gameManager.actionManager.AddEvents(ref unlocksEvents);
        }

    }
}
