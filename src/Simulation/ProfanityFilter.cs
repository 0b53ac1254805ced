using System;
using System.Collections.Generic;

namespace Simulation
{
    /// <summary>
    /// Masks the words it is given in names, whatever their case: each letter becomes '*'.
    /// </summary>
    internal sealed class ProfanityFilter
    {
        private readonly List<string> _words = new List<string>();

        public void AddWord(string word)
        {
            _words.Add(word);
        }

        public string RemoveProfanityFilter(string text)
        {
            // Words apply in the order added.
            foreach (string word in _words)
            {
                int at = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
                while (at >= 0)
                {
                    text = text.Substring(0, at) + new string('*', word.Length) + text.Substring(at + word.Length);
                    // Search resumes past the mask, so '*' is never rechecked; the mask keeps the
                    // length, so 'BadBAD' with 'bad' gives '******'.
                    at = text.IndexOf(word, at + word.Length, StringComparison.OrdinalIgnoreCase);
                }
            }
            return text;
        }
    }
}
