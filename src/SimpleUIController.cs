/*
 * A UIController that adds no behavior of its own.
 */
using GALMEZA.Portable.UI;
using UnityEngine;

public class SimpleUIController : UIController
{
	
}
