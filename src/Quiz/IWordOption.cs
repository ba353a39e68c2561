using UnityEngine;

namespace TeltaNix.Quiz
{
    /// <summary>
    /// Callback receiving a chosen word string and an int; the bool result reports the handler's
    /// outcome.
    /// </summary>
    public interface IWordOption
    {
        bool OnSelectWord(string s, int i);
    }
}
