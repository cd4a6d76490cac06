using UnityEngine;

/// <summary>
/// One quote per story level: quotes[level - 1] is shown when that level is won and posted with the
/// Facebook feed.
/// </summary>
public class QuotesController : MonoBehaviour {
	
	public static QuotesController instance;
	
	/// <summary>
	/// Placeholder text, one entry for each of the DB.LEVEL_COUNT (27) levels.
	/// </summary>
	public string[] quotes = new string[] {
		"Quote of level 1.",
		"Quote of level 2.",
		"Quote of level 3.",
		"Quote of level 4.",
		"Quote of level 5.",
		"Quote of level 6.",
		"Quote of level 7.",
		"Quote of level 8.",
		"Quote of level 9.",
		"Quote of level 10.",
		"Quote of level 11.",
		"Quote of level 12.",
		"Quote of level 13.",
		"Quote of level 14.",
		"Quote of level 15.",
		"Quote of level 16.",
		"Quote of level 17.",
		"Quote of level 18.",
		"Quote of level 19.",
		"Quote of level 20.",
		"Quote of level 21.",
		"Quote of level 22.",
		"Quote of level 23.",
		"Quote of level 24.",
		"Quote of level 25.",
		"Quote of level 26.",
		"Quote of level 27."
	};
	
	void Awake()
	{
		instance = this;
	}
}
