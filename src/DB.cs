public class DB
{
   /// <summary>
   /// Interval in seconds for the gun's shoot timer. A smaller value means faster shooting.
   /// </summary>
   public const float GUN_SHOOT_TIMER = 5f;    //the lower - the more faster
   /// <summary>
   /// Same-type gems needed in a connected group before a chain reaction fires.
   /// </summary>
   public const int GEM_COUNT_TO_TRIGGER_CHAIN_REACTION = 3;  //number of similar gems to trigger the chain reaction

   public const int USE_MEMES = 6;       //the lower - the more score at the end
   public const int USE_MEMES_MAX = 6;    //the lower - the more score at the end

   public const int FIRE_COUNT_TO_SHIFT_GRID = 20;
   /// <summary>
   /// Lower bound for the shots-between-grid-shifts counter.
   /// </summary>
   public const int MIN_FIRE_COUNT_TO_SHIFT_GRID = 6;      //do not touch it
   /// <summary>
   /// Starting value copied into GameController.shiftGridEvery.
   /// </summary>
   public const int CURRENT_FIRE_COUNT_TO_SHIFT_GRID = 10;  //this value only for quickness, it will be overflow after FIRE_COUNT_TO_SHIFT_GRID

   public const int DEFAULT_SCORE = 10;
   public const int DEFAULT_SCORE_INCREASE_RATE = 10;
   public const int DEFAULT_SCORE_FOR_LOST_GEMS = 2;

   public const int LEVEL_COUNT = 27;    //number of levels

   /// <summary>
   /// Grid line that counts as game over once gems reach it.
   /// </summary>
   public const int GAMEOVER_GRID_LINE = 12; //if gems reach reachs this line, then the game is over.

   public const float DEFAULT_RESOLUTION_HEIGHT = 800f; 
   public const float DEFAULT_RESOLUTION_WIDTH = 480f;

   /// <summary>
   /// Chance values are compared against Random.Range(0, 100), so they read as percentages.
   /// </summary>
   public const int LUCK_DEFAULT_DERPINA_CHANCE = 4;
   public const int LUCK_DEFAULT_LUCKY_MEME_CHANCE = 10;

   public const int DEFAULT_CHANCE_OF_SHATTER = 1;

   public const string TAG_SLOT = "Slot";
   public const string TAG_WALL = "Wall";
   public const string TAG_BULLET = "Bullet";

   public const string LAYER_DEFAULT = "Default";
   public const string LAYER_NGUI2D = "NGUI2D";
   public const string LAYER_OBSTACLE = "Obstacle";

   /// <summary>
   /// Prefix for the saved keys of upgrade levels.
   /// </summary>
   public const string UPGRADE_PREFIX = "UPGRADE_";

   /// <summary>
   /// One-time starting coin grant, tracked under "DVM.Value" in GameController.AwardDefaultPoints.
   /// </summary>
   public const int DEFAULT_COINS = 3;

   /// <summary>
   /// Keys for saved stats. Renaming one orphans the values already stored under the old name.
   /// </summary>
   public const string STAT_GAME_COIN = "StatGameCoins";
   public const string STAT_OVERALL_SCORE = "StatOverallScore";
   public const string STAT_BEST_SCORE = "StatBestScore";
   public const string STAT_BEST_LAST_SCORE = "StatBestLastScore";
   public const string STAT_BEST_CHAIN = "StatBestChain";
   public const string STAT_BEST_DROP = "StatBestDrop";
   public const string STAT_EXPLODED_ELEMENTS = "StatExplodedElements";
   public const string STAT_FALLEN_ELEMENTS = "StatFallenElements";
   public const string STAT_UNLOCKED_LEVELS = "StatUnlockedLevels";
   /// <summary>
   /// Saved with "_" and the level number appended, one best time per level.
   /// </summary>
   public const string STAT_TIME_FOR_LEVEL = "StatTimeForLevel";
   public const string STAT_UPGRADE_POINTS = "StatUpgradePoints";

   public const string STATS_ADDS_REMOVED = "StatAddsRemoved";
}
