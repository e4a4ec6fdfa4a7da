/*
 * Both Log overloads have empty bodies, so quest logging does nothing.
 */
using UnityEngine;

public static class QuestHelper
{
	public static void Log(string msg)
	{
	}

	public static void Log(string msg, params object[] args)
	{
	}
}
