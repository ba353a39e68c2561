/*
 * Animates one reward coin. Initialize gives it a random physics impulse, and Update waits a
 * random 0.35–0.55 s. It then removes the Rigidbody2D and moves the coin along floatingCurve from
 * where it landed to the receiver point, shrinking it as it goes. The object destroys itself one
 * second after Initialize.
 */
using UnityEngine;

namespace TeltaNix.Currency {
  public class CoinManager : MonoBehaviour {
    public AnimationCurve floatingCurve;

    public float floatingSpeed = 4f;
    public float coinScaler = 2f;

    private Vector3 receiverPosition;
    private Rigidbody2D rig2D;

    private bool isInit;
    private bool isFloating;

    private float timer;
    private float floatWaitingTime;
    private float floatingTime;

    private Vector2 floatingStartPoint;
    private Vector2 distance;

    void Awake() {
      this.rig2D = GetComponent<Rigidbody2D>();
    }

    public void Initialize(Vector3 receiverPosition) {
      this.receiverPosition = receiverPosition;
      // The impulse has a random direction and a magnitude of up to 3.
      Vector2 forceVector = Random.insideUnitCircle * 3f;
      rig2D.isKinematic = false;
      rig2D.AddForce(forceVector, ForceMode2D.Impulse);
      isInit = true;

      isFloating = false;
      timer = 0f;
      floatingTime = 0f;
      // The random wait spreads the coins' take-off times, so they do not all leave together.
      floatWaitingTime = Random.Range(0.35f, 0.55f);
    }

    void Update() {
      if(isInit) {
        timer += Time.deltaTime;
        if(timer >= 1f) {
          Destroy(gameObject);
        } else if(timer >= floatWaitingTime) {
          if(!isFloating) {
            isFloating = true;
            floatingStartPoint = transform.position;
            distance = new Vector2(receiverPosition.x - floatingStartPoint.x, receiverPosition.y - floatingStartPoint.y);
            floatingTime = 1f;
            // With the body gone, physics no longer moves the coin, so the transform writes below
            // set its path alone.
            Destroy(rig2D);
          }

          if(floatingTime > 0f) {
            // floatingTime runs from 1 to 0. At floatingSpeed 4 that takes 0.25 s, so even the
            // latest start at 0.55 s ends by 0.8 s, before the 1 s destroy.
            floatingTime = Mathf.Clamp01(floatingTime - Time.deltaTime * floatingSpeed);
            float floatingFraction = floatingCurve.Evaluate(1f - floatingTime);
            Vector2 offset = distance * floatingFraction;
            transform.position = floatingStartPoint + offset;
            // Scale follows the total elapsed time on the same curve, not the flight progress.
            float scale = 1f - floatingCurve.Evaluate(Mathf.Clamp01(timer));
            transform.localScale = Vector3.one * scale * coinScaler;
          }
        }
      }
    }
  }
}
