/*
 * One question of the questions interface: shows its question and cost, and shows its answer once
 * tapped, marking the question as shown. A question already shown shows its answer at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionButton : MonoBehaviour
{
    [SerializeField]
    private Button _button;
    [SerializeField]
    private Text _questionText;
    [SerializeField]
    private Text _costText;
    [SerializeField]
    private Text _answerText;

    private QuestionStruct _question;

    private void Awake()
    {
        _button.onClick.AddListener(Answer);
    }

    public void InitQuestion(QuestionStruct question)
    {
        _question = question;
        _questionText.text = question.Question;
        _costText.text = question.Cost.ToString();
        _answerText.text = question.IsShowed ? question.Answer : string.Empty;
    }

    private void Answer()
    {
        if (_question == null)
        {
            return;
        }
        _question.IsShowed = true;
        _answerText.text = _question.Answer;
    }
}
