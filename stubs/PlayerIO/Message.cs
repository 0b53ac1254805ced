// Stand-in for PlayerIOClient.Message (outside library): a message type and its fields in order;
// each field is read back by index as the type it was written with.
using System.Collections.Generic;

namespace PlayerIOClient
{
    public sealed class Message
    {
        readonly List<object> fields = new List<object>();

        Message(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }

        public static Message Create(string type, params object[] parameters)
        {
            Message message = new Message(type);
            foreach (object parameter in parameters) message.Add(parameter);
            return message;
        }

        public void Add(object value)
        {
            fields.Add(value);
        }

        /// <summary>Adds each value as a field of its own.</summary>
        public void Add(object[] values)
        {
            foreach (object value in values) fields.Add(value);
        }

        // Unboxing throws InvalidCastException when the field holds another type.
        public string GetString(uint index) { return (string)fields[(int)index]; }
        public int GetInt(uint index) { return (int)fields[(int)index]; }
        public uint GetUInt(uint index) { return (uint)fields[(int)index]; }
        public float GetFloat(uint index) { return (float)fields[(int)index]; }
        public long GetLong(uint index) { return (long)fields[(int)index]; }
        public double GetDouble(uint index) { return (double)fields[(int)index]; }
        public bool GetBoolean(uint index) { return (bool)fields[(int)index]; }
    }
}
