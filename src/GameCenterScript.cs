using UnityEngine;

/// <summary>
/// Declares only private string fields and a static flag; it has no methods.
/// </summary>
public class GameCenterScript : MonoBehaviour
{
	private string[] posString;

	private string space = " ";

	private string jumpLine = "\n";

	private static bool exist = false;
}
