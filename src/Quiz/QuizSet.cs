/*
 * Holds serializable quiz data: a QuizSet is an array of Quiz entries, each with question text or
 * images, an answer, and optional choices flagged right or wrong.
 */
using System;

namespace TeltaNix.Quiz {
[System.Serializable]
public class QuizSet {
    public Quiz[] quizs;

    public void Reset() {
        // Leaves an empty array rather than null.
        quizs = new Quiz[0];
    }

}

[System.Serializable]
public class Quiz {
    public int no;
    public int question_type;
    public string question_txt;
    public string[] question_img;
    public int answer_type;
    public string answer_txt;
    public string confusing_txt;
    public QuizAnswerChoice[] answer_choice;
    public string answer_description;
}

[System.Serializable]
public class QuizAnswerChoice {
    public string choice_txt;
    public bool is_right;
}
}
