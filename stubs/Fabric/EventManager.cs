// Stand-in for Fabric's EventManager (audio middleware): records the events posted to it and
// plays nothing.
using System.Collections.Generic;

namespace Fabric
{
    public sealed class EventManager
    {
        public static EventManager Instance { get; } = new EventManager();

        /// <summary>The events posted so far, in order.</summary>
        public readonly List<string> PostedEvents = new List<string>();

        public bool PostEvent(string eventName)
        {
            PostedEvents.Add(eventName);
            return true;
        }

        public bool PostEvent(string eventName, EventAction action)
        {
            return PostEvent(eventName);
        }
    }
}
