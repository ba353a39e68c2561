using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Quits the application whenever Escape, which Android maps to the back button, is pressed in
    /// any frame.
    /// </summary>
    public class AndroidBackQuit : MonoBehaviour
    {
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
