using System;
using SQLite4Unity3d;

//Table in data base with questions from knowladges
[Serializable]
[Table("Question")]
public class QuestionStruct
{
    public string Theme { get; set; }
    public string Question { get; set; }
    public string Answer { get; set; }
    public int Cost { get; set; }
    public bool IsShowed { get; set; }
}
