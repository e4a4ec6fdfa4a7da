/*
 * Rebuilds the question list under QuestionsRoot. The root is cleared through
 * SmartPool.DespawnAll, then one button per question is spawned from the pool in ascending Cost
 * order and initialized with its data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using UnityEngine;

public class QuestionsInterface : Singleton<QuestionsInterface>
{
	public Transform QuestionsRoot;

	public void InitQuestions(QuestionStruct questionTheme, GameObject questionButtonPrefab, IEnumerable<QuestionStruct> questionsData)
	{
		SmartPool.Instance.DespawnAll(QuestionsRoot);
		foreach (var question in questionsData.OrderBy(x => x.Cost))
		{
			var item = SmartPool.Instance.Spawn(questionButtonPrefab, QuestionsRoot, Vector3.one);
			item.GetComponent<QuestionButton>().InitQuestion(question);
		}
	}
}
