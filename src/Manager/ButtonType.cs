/*
 * Three button states, done, doing and lock, implicitly numbered 0, 1 and 2.
 */
using UnityEngine;

namespace TeltaNix.Manager
{
    public enum ButtonType
    {
        Done, Doing, Lock
    }
}
