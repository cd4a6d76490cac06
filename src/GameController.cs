using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Central game state: level progress, win or loss flow, level timing, ads and coin grants.
/// </summary>
public class GameController : MonoBehaviour {

   #region Members
   public int unlockedLevels;     //unlocked levels
   public int currentLevel;       //current level

   public bool isPaused;    //are we paused?
   public bool gameOver;    //are we gameOvered?
   public bool victory;      //are we victored?

   public FacebookClick fbBtn;      //the facebook feed button

   UILabel bestTime;      //best time label on victory
   int currentBestTime;   //our current best time 

   UILabel time;      //time label on victory
   int currentTime;   //our current time

   GameObject nextLevel;   //next level button on victory, kept since Find cannot see it while hidden

   public bool adsRemoved; //are ads removed?

   [HideInInspector]
   public int useMemes;
   [HideInInspector]
   public int shiftGridEvery;
   #endregion

   #region Monobehaviour functions

   //our instance
   public static GameController instance;

   public AccountingSystem accountingSystem;

   void Awake()
   {
      instance = this;
      // The default of 1 keeps the first level unlocked on a fresh install.
      GameState.instance.LoadData( DB.STAT_UNLOCKED_LEVELS, out unlockedLevels, 1 ); //override or create a new stat for unlocked levels, our first level should be unlocked.
      //set our special difficulity because there is 2 levels of it
      useMemes = DB.USE_MEMES;
      shiftGridEvery = DB.CURRENT_FIRE_COUNT_TO_SHIFT_GRID;
      GameState.instance.LoadData( DB.STATS_ADDS_REMOVED, out adsRemoved, false ); //flurry ads removed?

      //we need to be enlisted to this events
      ExternalsEngine.updatedTapJoyPoints += OnTapPointsUpdated;
      MenuController.viewDidLoad += OnViewDidLoad;
      MenuController.viewDidUnload += OnViewDidUnload;
      InputController.touchEnd += OnTouchEnd;
   }

   void OnDestroy()
   {
      ExternalsEngine.updatedTapJoyPoints -= OnTapPointsUpdated;
      MenuController.viewDidLoad -= OnViewDidLoad;
      MenuController.viewDidUnload -= OnViewDidUnload;
      InputController.touchEnd -= OnTouchEnd;
   }
   #endregion

   void AwardDefaultPoints()  
   {
      int points;
      // "DVM.Value" records that the default coins were granted, so they are given only once.
      GameState.instance.LoadData( "DVM.Value", out points, 0 ); //load points already awarded by default
      // Any stored value other than DEFAULT_COINS triggers a grant. Changing the constant grants
      // coins again.
      if( points != DB.DEFAULT_COINS ) //if we didn't get our points, get them
      {
         points = DB.DEFAULT_COINS;
         GameState.instance.SaveData( "DVM.Value", points ); //save our earned points on this exact value
         accountingSystem.ValueGained( points ); //award our points
         GameEvents.OnCoinRecalculation();  //recalculate coins
      }
   }

   void OnTapPointsUpdated()
   {
      int points;
      // "TJM.Value" holds the Tapjoy total already credited, so only the increase is awarded.
      // Owned 12 with 8 stored awards 4.
      GameState.instance.LoadData( "TJM.Value", out points, 0 );  //load points, earned by tapJoy points from tapJoy account
      int pointsUpdated = ExternalsEngine.instance.GetTapPointsOwned();  //get updated points
      // A lower or equal total gives nothing and leaves the stored value alone.
      if( pointsUpdated > points ) //if our earned points are more than last time - award them
      {
         GameState.instance.SaveData( "TJM.Value", pointsUpdated );  //save our currently earned points
         accountingSystem.ValueGained( pointsUpdated - points );  //award our points
         GameEvents.OnCoinRecalculation(); //recalculate coins
      }
   }

   void OnTouchEnd( Vector2 position )  //on touch up - aim to this position
   {
      if( GunController.instance != null )
      GunController.instance.Aim( position );
   }
   
   void OnViewDidLoad( int viewID ) //on view load
   {
      // Views 8 and 10 poll Tapjoy points every 0.5 s while they are shown.
      if( viewID == 8 || viewID == 10 ) //are we inside the MainMenu or EndlessMenu?
      {
         ExternalsEngine.instance.InvokeRepeating("UpdateTapJoypoints", 0f, 0.5f ); //update tapJoyPoints
      }
   }

   void OnViewDidUnload( int viewID )  //on view disappear
   {
      if( viewID == 8 || viewID == 10 ) //are we outside the MainMenu or EndlessMenu
      {
         ExternalsEngine.instance.CancelInvoke("UpdateTapJoypoints"); //stop updating tapJoyPoints
      }
   }

   void Start()
   {
      if( adsRemoved ) //if ads are remove - do nothing
      {
         
      }
      else //display the flurry ad
      {
         ExternalsEngine.instance.DisplayFlurryADS();
      }
      // The one-second delay lets accountingSystem and coin listeners get ready first.
      Invoke( "AwardDefaultPoints", 1f );   //update points on start, with delay
   }

   void OnEnable()
   {
      GameEvents.gameOver += OnGameOver; //getting game over event
      GameEvents.victory += OnVictory;   //getting victory event
      Loader.loadingFinish += OnLoadingFinish;  //getting loading fineshed event to cache in other events
      Loader.loadingBegan += OnLoadingBegan; //loading began event to cache in other events
   }

   void OnDisable()
   {
      GameEvents.gameOver -= OnGameOver;   //we need to remove it from here
      GameEvents.victory -= OnVictory;     
      Loader.loadingFinish -= OnLoadingFinish;
      Loader.loadingBegan -= OnLoadingBegan;
   }

    public void Reset()
    {
        gameOver = false;
        victory = false;
    }

   //on scene loading finish
   void OnLoadingFinish( string sceneID )
   {
      if( adsRemoved ) //if ads are remove - do nothing
      {
         
      }
      else //display the flurry ad
      {
         ExternalsEngine.instance.DisplayFlurryADS();
      }
      switch( sceneID )
      {
         case "StoryMode":   //if we are inside the Story Mode - cache our in game stats and load them, to show after victory inside our in app menus
            // These labels exist only in the StoryMode scene, so they are looked up again after
            // each load.
            bestTime = GameObject.Find( "InGameBestTime" ).GetComponent<UILabel>();
            //lets show the best time on screen
            time = GameObject.Find( "InGameYourTime" ).GetComponent<UILabel>();
            //lets show the current time on screen
            GameObject.Find( "InGameLevel" ).GetComponent<UILabel>().text = "L\n" + currentLevel.ToString(); //set our level counter
            string curBestTime;
            // "00:00" means no record, which parses to 0 and is treated as no best time.
            GameState.instance.LoadData( DB.STAT_TIME_FOR_LEVEL + "_" + currentLevel.ToString(), out curBestTime, "00:00" ); //load our best time for this exact level
            string[] splitString = curBestTime.Split( new char[] { ':' } ); //split the string of time into two part
            // The saved value must be "mm:ss", otherwise int.Parse throws.
            currentBestTime = int.Parse(splitString[0]) * 60 + int.Parse(splitString[1]); //4:26 -> (4 * 60) + 26 = 266 is seconds which is our currentBestTime
            bestTime.text = "Best Time:\n" + curBestTime;  //show it on the screen under best time label
            StartCoroutine(_LevelTimeCalculation());  //start level time calculation
            break;
         case "EndlessMode":
            break;
         case "GameMenu":
            break;
      }
   }

   //on scene loading began
   void OnLoadingBegan( string sceneID )
   {
      MenuController.instance.record.SetActive( false ); //hide the record of the last game
      switch( sceneID )
      {
         case "EndlessMode": //if we are inside the EndlessMode
         if( HUDManager.instance )
         HUDManager.instance.CleanUp();   //clean up the score and other stuff, related to this HUDManager
         break;
      }
   }

   //game over processing
   void OnGameOver()
   {
      // Game over and victory share this flag, so whichever event comes first wins and later calls
      // are ignored.
      if(this.gameOver==false)
      {
         gameOver = true; 
      }
      else
      {
         return;
      }

      MenuController.instance.FadeBlackTo( 1f, 2f ); //fade black
      // Spins the camera six full turns during the 2 s fade to black.
      StartCoroutine( Camera.main.transform.LocalRotateAmountThroughTime(
         new Vector3( 0, 0, 360 * 6 ), 2f, Easing.Exponential.easeIn, ( ) => { } ) );
      StartCoroutine( GridController.instance.finishLine.MoveToThroughTime(
         new Vector3( 0, 10, 0), 0.5f, Easing.Linear, null ) );
      UIPanel bgMenu = MenuController.instance.inGameMenu.GetComponent<UIPanel>();
      // Steps run in sequence: menu fade of 0.5 s, wait 1.5 s, grid hidden, fade in of 1 s, then
      // the results screen.
      StartCoroutine( bgMenu.FadeOut( 0.5f, Easing.Linear, ( ) => {
         MenuController.instance.TurnOffInGameMenu();
         StartCoroutine(gameObject.DoAfter( 1.5f, 
         () => {
            // FixGrid runs before the grid is deactivated.
            GridController.instance.FixGrid();
            GridController.instance.gameObject.SetActive( false );
            GunController.instance.gameObject.SetActive( false );
            MenuController.instance.FadeBlackTo( 0f, 1f );
            StartCoroutine(gameObject.DoAfter( 1f, 
            () => {
               if( adsRemoved ) //if ads are remove - do nothing
               {
                  
               }
               else //display our full screen ad
               {
                  ExternalsEngine.instance.DisplayFullScreenAD();
               }
               if( Application.loadedLevelName == "StoryMode" )  //we are in story mode
               {
                  // View 7 is the story game-over screen, view 6 the endless one.
                  MenuController.instance.LoadViewController( 7 ); //load story gameover screen
                  int points;
                  GameState.instance.LoadData( DB.STAT_UPGRADE_POINTS, out points, 0 );  //upgrade points
                  UpgradesController.instance.gameOverPointsLabel.text = "Points: " + points.ToString(); //show them
                  UpgradesController.instance.gameOverPointsLabel2.text = "Points: " + points.ToString(); //show them
               }
               else if( Application.loadedLevelName == "EndlessMode" ) //we are in endless mode
               {
                  MenuController.instance.LoadViewController( 6 ); //load endless gameover screen
                  GameObject.Find( "InMenuBestScore" ).GetComponent<UILabel>().text = "Best Score: " + ScoreController.instance.bestScore.ToString(); //show best score
                  GameObject.Find( "InMenuYourScore" ).GetComponent<UILabel>().text = "Your Score: " + ScoreController.instance.gameScore.ToString(); //show current score
                  if( ScoreController.instance.bestScoreAchieved )
                  {
                     MenuController.instance.record.SetActive(true); //congratulate, if best score is achieved
                  }
               }
            }) );
         }) );
      }) );
   }

   //victory processign
   void OnVictory()
   {
      if(this.gameOver==false)
      {
         gameOver = true;
         // gameOver is also set, which ends _LevelTimeCalculation so it can save the time.
         victory = true;//set that we are victoried
      }
      else
      {
         return;
      }

      UIPanel bgMenu = MenuController.instance.inGameMenu.GetComponent<UIPanel>();
      StartCoroutine( bgMenu.FadeOut( 0.5f, Easing.Linear, ( ) => {
         MenuController.instance.TurnOffInGameMenu();
      } ) );
      StartCoroutine( GridController.instance.finishLine.MoveToThroughTime(
         new Vector3( 0, 10, 0), 0.5f, Easing.Linear, null ) );

      Vector3 oldPos = GridController.instance.transform.localPosition;
      StartCoroutine( GridController.instance.transform.LocalMoveToThroughTime(
         new Vector3( oldPos.x, 20, oldPos.z ), 1.5f, Easing.Exponential.easeIn, null ) );
      Vector3 oldPos2 = GunController.instance.transform.localPosition;
      StartCoroutine( GunController.instance.transform.LocalMoveToThroughTime(
         new Vector3( oldPos2.x, -10, oldPos2.z ), 2, Easing.Exponential.easeIn, ( ) => {
         // 0 means there is no saved best time, so any finish counts as a record.
         if( ( currentTime < currentBestTime || currentBestTime == 0 ) )
         {
            bestTime.text = time.text.Replace( "Your Time", "Best Time" );
         }
         MenuController.instance.LoadViewController( 5 ); //load victory screen
               
         GameObject.Find( "InMenuBestTime" ).GetComponent<UILabel>().text = bestTime.text.Replace( "\n", " " ); //show our times
         GameObject.Find( "InMenuYourTime" ).GetComponent<UILabel>().text = time.text.Replace( "\n", " " ); //show our times
         int points = -1; //-1 means the upgrade points are not loaded yet
         // Unlocks the next level only when the highest unlocked level is beaten, so replays give
         // no unlock or point.
         if( currentLevel == unlockedLevels && currentLevel <= DB.LEVEL_COUNT ) //if it's our unlocked level - unlock another one
         {
            int curLvl;
            GameState.instance.LoadData( DB.STAT_UNLOCKED_LEVELS, out curLvl, 1 ); //load it
            curLvl ++;  //award new level
            GameState.instance.SaveData( DB.STAT_UNLOCKED_LEVELS, curLvl );  //save it for later use
            unlockedLevels = curLvl; //update it on lvl screen
            ExternalsEngine.instance.EventTriggered( "Completed level: " + curLvl ); 
            //get upgrade points
            GameState.instance.LoadData( DB.STAT_UPGRADE_POINTS, out points, 0 ); //load upgrade points
            points ++; //award new
            GameState.instance.SaveData( DB.STAT_UPGRADE_POINTS, points ); //save new
            GameEvents.OnLevelUnlocked();
            GameObject.Find( "InMenuQuoteTitle" ).GetComponent<UILabel>().text = "NEW QUOTE"; //show level message
            // Passing LEVEL_COUNT means the last story level was cleared.
            if( curLvl > DB.LEVEL_COUNT ) //if all levels are done - this is the Story Mode win!
            {
               ExternalsEngine.instance.ShowRateUs(); //if player won this part of game - give him a possibility to share his victory :)
            }
         }
         else //otherwise - it's a ordinary level, and show ordinary message
         {
            GameObject.Find( "InMenuQuoteTitle" ).GetComponent<UILabel>().text = "LEVEL QUOTE";
         }

         if( nextLevel == null )
         {
            nextLevel = GameObject.Find( "NextLevel" );
         }
         nextLevel.SetActive( currentLevel < DB.LEVEL_COUNT ); //last level - there is no next level

         GameObject.Find( "InMenuQuote" ).GetComponent<UILabel>().text = QuotesController.instance.quotes
            [ Mathf.Clamp( currentLevel - 1, 0, DB.LEVEL_COUNT ) ];   //show level message on screen

         fbBtn.quoteIndex = Mathf.Clamp( currentLevel - 1, 0, DB.LEVEL_COUNT ); //update quote in fb feed
         // -1 means no points were loaded in the unlock branch, so load them here.
         if( points == -1 )
         {
            GameState.instance.LoadData( DB.STAT_UPGRADE_POINTS, out points, 0 ); //get upgrade points
         }
         UpgradesController.instance.victoryPointsLabel.text = "Points: " + points.ToString();    //update upgrade points
         // Full-screen ad only on API 11 or higher.
         if( !adsRemoved && AndroidVersion.version >= 11 )
         {
            ExternalsEngine.instance.DisplayFullScreenAD();
         }  
      }) );
   }

   //level time calculation
   IEnumerator _LevelTimeCalculation()
   {
      float startTime = Time.time; //current time start
      int minutes = 0; //mins
      int seconds = 0; //seconds
      // Runs once per frame until gameOver, so currentTime freezes at the frame the game ends.
      while( !gameOver ) //while nobody wins
      {
         // Rounded to whole seconds. 125.6 s gives 126, which is 02:06.
         currentTime = Mathf.RoundToInt( Time.time - startTime ); //elapsed seconds since the level started
         minutes = currentTime / 60; //get minutes
         seconds = currentTime - minutes * 60; //get seconds
         string calcTime = ( minutes < 10? "0" + minutes.ToString() : minutes.ToString()) + ":" + (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString()); 
         //if mins < 10 -> add additional 0 to the front (0-> 00, 1 -> 01, 2 ->02 so this is the first number)
         //if sec < 10 -> do the same
         time.text =  "Your Time:\n" + calcTime;   //update our time label in game
         if( currentBestTime == 0 ) //if we haven't statistics for this level - make a new one
         {
            bestTime.text = "Best Time:\n" + calcTime;  
         }
         yield return new WaitForEndOfFrame();
      }
      #region (if victoried) make our time stat current (best) allocatedtime !
      // Saves only when victory is set. A loss with a faster time is never stored.
      if( currentTime < currentBestTime || currentBestTime == 0 ) //if we won and earned a new best time for this level return this
      {
         if( victory )
         {
            GameState.instance.SaveData( DB.STAT_TIME_FOR_LEVEL + "_" + currentLevel.ToString(), 
               ( minutes < 10? "0" + minutes.ToString() : minutes.ToString()) + 
               ":" + (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString()) );
            //save it
            GameEvents.OnNewTime();
            StartCoroutine(gameObject.DoAfter( 2f, 
               () => {
                  MenuController.instance.record.SetActive( true ); //congratulate, if time is achieved
               }) );
         }
      }
      #endregion
   }
}
