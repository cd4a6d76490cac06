/*
 * Holds static game-wide events and a raise method for each, so any script can signal gameplay,
 * progress and coin changes without knowing who listens. Subscribers add handlers in OnEnable or
 * Awake and remove them in OnDisable or OnDestroy. Each raise method checks for null first,
 * because invoking a static event with no subscribers throws a NullReferenceException.
 */
using UnityEngine;

public class GameEvents : MonoBehaviour {
    #region Members
    

    /// <summary>
    /// Grid-slot events hand the same array instance to every listener.
    /// </summary>
    public static event System.Action<GridSlot[]> gridElementDrop;
    public static event System.Action<GridSlot[]> gridElementChain;
    
    public static event System.Action<GridSlot[]> derpinaChain;

    public static event System.Action chain;
    public static event System.Action rageEffect;
    public static event System.Action noChain;

    public static event System.Action gridShift;

    public static event System.Action<kUpgradeID> upgradeCompleted;

    public static event System.Action levelUnlocked;
    public static event System.Action newTime;

    /// <summary>
    /// Both events share GameController's gameOver flag: whichever is raised first is handled, and
    /// that handler ignores the other one afterwards.
    /// </summary>
    public static event System.Action gameOver;
    public static event System.Action victory;

    public static event System.Action coinRecalculation;
    #endregion

    #region Public functions

    //aktualizacja punktow
    public static void OnGridElementDrop(GridSlot[] gridSlotArray)
    {
        if (gridElementDrop != null)
            gridElementDrop(gridSlotArray);
    }
    //aktualizacja punktow izastepujacych akcji
    public static void OnGridElementChain( GridSlot[] gridSlotArray )
    {
        if( gridElementChain != null )
            gridElementChain( gridSlotArray );
    }
    //aktualizacja kropek i akcji
    public static void OnDerpinaChain( GridSlot[] gridSlotArray )
    {
        if( derpinaChain != null )
            derpinaChain( gridSlotArray );
    }

    #region Level master events 

    public static void OnChain() //przypisanie funkcji chain
    {
        if( chain != null )
            chain();
    }
    //aktualizacja barow rage
    public static void OnRageEffect() 
    {
        if( rageEffect != null )
            rageEffect();
    }
    //jesli zaden element nie spadnie
    public static void OnNoChain()
    {
        if( noChain != null )
            noChain();
    }

    //shift grida
    public static void OnGridShift()
    {
        if( gridShift != null )
            gridShift();
    }
    #endregion

    //upgrade complete
    public static void OnUpgradeComplete( kUpgradeID id )
    {
        if( upgradeCompleted != null )
            upgradeCompleted( id );
    }

    #region Game events

    //odblokuj wybrany level
    public static void OnLevelUnlocked()
    {
        if( levelUnlocked != null )
            levelUnlocked();
    }

    //czas
    public static void OnNewTime()
    {
        if( newTime != null )
            newTime();
    }

    //podstawowe funkcje do koniec gry lub gry wygranej
    public static void OnGameOver()
    {
        if( gameOver != null )
            gameOver();
    }

    /// <summary>
    /// WinStone raises this from DeactivateWithType before it starts its own spin, shrink and fade.
    /// </summary>
    public static void OnVictory()
    {
        if( victory != null )
            victory();
    }

    //rekalkulacja monet
    public static void OnCoinRecalculation()
    {
        // Coins listens to this to refresh its label, so raise it after the accounting value has
        // changed, not before.
        if( coinRecalculation != null )
            coinRecalculation();
    }

    #endregion
    #endregion
}
