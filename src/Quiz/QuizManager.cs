using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Manager;

namespace TeltaNix.Quiz {
/// <summary>
/// Plays quizs[stage] of CategoryLibrary's quiz set: the question and one choice per answer.
/// </summary>
public class QuizManager : GameManager {
    public Text questionText;
    public ChoiceController[] choiceControllers;

    /// <summary>
    /// Refuses a stage past the last quiz, which ends the category.
    /// </summary>
    public override bool PrepareGame(int stage) {
        if(CategoryLibrary.instance == null || CategoryLibrary.instance.quizSet == null || stage >= CategoryLibrary.instance.quizSet.quizs.Length) {
            return false;
        }
        return base.PrepareGame(stage);
    }

    public override void StartGame(int stage) {
        base.StartGame(stage);

        Quiz quiz = CategoryLibrary.instance.quizSet.quizs[stage];
        questionText.text = quiz.question_txt;

        // Choices past the quiz's answers are hidden.
        for(int i = 0; i < choiceControllers.Length; i++) {
            bool used = i < quiz.answer_choice.Length;
            choiceControllers[i].gameObject.SetActive(used);
            if(used) {
                choiceControllers[i].Initialize(this, quiz.answer_choice[i].choice_txt, quiz.answer_choice[i].is_right);
            }
        }
    }

    /// <summary>
    /// Ends the round. The award and progress come only the first time the level is cleared.
    /// </summary>
    public void Choose(bool right) {
        if(gameOver) {
            return;
        }

        if(right) {
            Category category = CategoryLibrary.instance.current;
            if(stage == category.progress.Length) {
                gameData.stageAward = category.stageAward;
                category.UpdateProgress(stage);
            }
            gameWin = true;
        }
        gameOver = true;
    }
}
}
