// Stand-in for Fabric's EventManager (audio middleware): records the events posted to it and the
// parameters set on them, and plays nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public sealed class EventManager
    {
        public static EventManager Instance { get; } = new EventManager();

        /// <summary>The events posted so far, in order.</summary>
        public readonly List<string> PostedEvents = new List<string>();

        /// <summary>The action of each posted event, in the same order.</summary>
        public readonly List<EventAction> PostedActions = new List<EventAction>();

        /// <summary>The last value set for each event and parameter name.</summary>
        public readonly Dictionary<KeyValuePair<string, string>, float> Parameters = new Dictionary<KeyValuePair<string, string>, float>();

        public bool PostEvent(string eventName)
        {
            return PostEvent(eventName, EventAction.PlaySound);
        }

        public bool PostEvent(string eventName, EventAction action)
        {
            PostedEvents.Add(eventName);
            PostedActions.Add(action);
            return true;
        }

        public bool PostEvent(string eventName, EventAction action, object parameter, GameObject parentGameObject)
        {
            return PostEvent(eventName, action);
        }

        public bool SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject)
        {
            Parameters[new KeyValuePair<string, string>(eventName, parameterName)] = value;
            return true;
        }
    }
}
