/*
 * Handles one quiz answer option. Initialize sets its label and whether it is correct. The first
 * click after that shows a right or wrong icon, fires the matching animator trigger, and reports
 * the result to QuizManager.Choose.
 */
using TeltaNix.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Quiz {
public class ChoiceController : MonoBehaviour {
    public Image rightIcon;
    public Image wrongIcon;

    private QuizManager quizManager;

    private Text text;
    private Animator animator;
    private bool right;
    private bool selected;

    private void Awake() {
        text = GetComponentInChildren<Text>();
        animator = GetComponent<Animator>();
        // The label starts empty until Initialize supplies one.
        if(text != null) {
            text.text = string.Empty;
        }
    }

    /// <summary>
    /// Must run before any click, since OnClicked calls quizManager without a null check. A null
    /// text keeps the current label. Inside this method, text is the parameter and this.text is the
    /// Text component.
    /// </summary>
    public void Initialize(QuizManager quizManager, string text, bool right) {
        selected = false;
        this.quizManager = quizManager;
        if(text != null) {
            this.text.text = text;
        }
        this.right = right;
        rightIcon.gameObject.SetActive(false);
        wrongIcon.gameObject.SetActive(false);
    }

    public void OnClicked() {
        // Further clicks are ignored until Initialize clears selected again.
        if(selected) {
            return;
        }

        selected = true;
        if(right) {
            rightIcon.gameObject.SetActive(true);
            if(animator != null) {
                animator.SetTrigger("Right");
            }
        } else {
            wrongIcon.gameObject.SetActive(true);
            if(animator != null) {
                animator.SetTrigger("Wrong");
            }
        }

        quizManager.Choose(right);
    }
}
}
