/*
 * Provides one static check, IsInUGUI, which always returns false.
 */
using UnityEngine;

public class Helper
{

	public static bool IsInUGUI()
	{
		return false;
	}
}
