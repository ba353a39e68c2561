/*
 * Declares JLStageManager as a StageManager subclass that adds no members of its own.
 */
using TeltaNix.Currency;
using TeltaNix.Audio;
using TeltaNix.Manager;
using UnityEngine;

namespace TeltaNix.JieLong {
public class JLStageManager : StageManager {
    
}
}
