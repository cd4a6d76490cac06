using UnityEngine;

/// <summary>
/// Keeps the endless mode score. Pieces score as they burst or fall, and the best score is saved
/// when the game is over.
/// </summary>
public class ScoreController : MonoBehaviour {
	
	public static ScoreController instance;
	
	public int gameScore;
	public int bestScore;
	public bool bestScoreAchieved;
	
	public UILabel scoreLabel;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		UpdateLabel();
	}
	
	void OnEnable()
	{
		GameEvents.gridElementChain += OnGridElementChain;
		GameEvents.derpinaChain += OnDerpinaChain;
		GameEvents.gridElementDrop += OnGridElementDrop;
		GameEvents.gameOver += OnGameOver;
	}
	
	void OnDisable()
	{
		GameEvents.gridElementChain -= OnGridElementChain;
		GameEvents.derpinaChain -= OnDerpinaChain;
		GameEvents.gridElementDrop -= OnGridElementDrop;
		GameEvents.gameOver -= OnGameOver;
	}
	
	// The chain events come before the slots are cleared, so every slot still has its element.
	void OnGridElementChain(GridSlot[] gridSlotArray)
	{
		ScoreChain(gridSlotArray);
	}
	
	void OnDerpinaChain(GridSlot[] gridSlotArray)
	{
		ScoreChain(gridSlotArray);
	}
	
	/// <summary>
	/// A null array stands for a single piece (CleanUpGridRows raises one event per piece).
	/// </summary>
	void OnGridElementDrop(GridSlot[] gridSlotArray)
	{
		int count = gridSlotArray == null ? 1 : gridSlotArray.Length;
		
		for(int i = 0; i < count; i++)
			AddScore(DB.DEFAULT_SCORE_FOR_LOST_GEMS);
	}
	
	/// <summary>
	/// Compares with the saved best before saving the larger of the two, so bestScoreAchieved is
	/// only true when this game beat it.
	/// </summary>
	void OnGameOver()
	{
		int savedBestScore;
		GameState.instance.LoadData(DB.STAT_BEST_SCORE, out savedBestScore, 0);
		
		bestScoreAchieved = gameScore > savedBestScore;
		bestScore = Mathf.Max(gameScore, savedBestScore);
		
		GameState.instance.SaveData(DB.STAT_BEST_SCORE, bestScore);
	}
	
	void ScoreChain(GridSlot[] gridSlotArray)
	{
		for(int i = 0; i < gridSlotArray.Length; i++)
			AddScore(DB.DEFAULT_SCORE * gridSlotArray[i].gridElement.scoreModifier);
	}
	
	/// <summary>
	/// Each ExtraScore upgrade level adds DB.DEFAULT_SCORE_INCREASE_RATE percent, and every gain is
	/// rounded on its own. For example, 10 points with 2 levels at 10% give 12.
	/// </summary>
	void AddScore(float points)
	{
		float increase = UpgradesController.instance.upgrade[(int)kUpgradeID.ExtraScore] * DB.DEFAULT_SCORE_INCREASE_RATE;
		gameScore += Mathf.RoundToInt(points * (1f + increase / 100f));
		
		UpdateLabel();
	}
	
	void UpdateLabel()
	{
		if(scoreLabel != null)
			scoreLabel.text = "Score:\n" + gameScore;
	}
}
