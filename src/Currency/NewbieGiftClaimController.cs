/*
 * Plays the attached particle effect on request and stops it whenever the object is disabled.
 */
using UnityEngine;

namespace TeltaNix.Currency {
  public class NewbieGiftClaimController : MonoBehaviour {
    public ParticleSystem particle;
    public void Burst() {
      if(particle != null) {
        particle.Play();
      }
    }

    void OnDisable() {
      if(particle != null) {
        particle.Stop();
      }
    }
  }
}
