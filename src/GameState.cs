/*
 * Acts as a single front object that forwards saving, loading, settings, statistics, menu, scene,
 * pause and message calls to other static singletons. Awake stores this object in the static
 * instance field and, if the initialize flag is set, clones five prefabs as its children.
 * Statistic writes first read the stored value, so achievement tracking gets the change instead of
 * the new total. Every forwarding call uses the target's static instance directly, so that object
 * must already exist; only AchievementsSystem is null-checked.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
    /// <summary>
    /// When false, Initialize returns at once and none of the five prefabs below are created.
    /// </summary>
    public bool initialize;
    /// <summary>
    /// Prefab cloned as the child "_DataCenter"; the four fields below are cloned and renamed the
    /// same way.
    /// </summary>
    public GameObject dataCenter;
    public GameObject inputController;
    public GameObject menuEngine;
    public GameObject gameEngine;
    public GameObject messageSystem;
    /// <summary>
    /// Set in Awake; if a second GameState wakes, it overwrites the reference held here.
    /// </summary>
    public static GameState instance;
    
    void Awake()
    {
        // Set before Initialize because Unity runs Awake on active instantiated objects during
        // Instantiate. Scripts in the spawned children can therefore already reach
        // GameState.instance.
        instance = this;
        Initialize();
    }
    
    // INFORMATION RELATED
    public void SaveData(string key, bool value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    public void SaveData(string key, float value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    public void SaveData(string key, int value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    public void SaveData(string key, string value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    public void SaveData(string key, int[] value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    public void SaveData(string key, string[] value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    public void SaveData(string key, bool[] value)
    {
        InformationManager.instance.SaveData(key, value);
    }
    
    public void LoadData(string key, out bool value, bool defaultValue)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue);
    }
    public void LoadData(string key, out float value, float defaultValue)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue);
    }
    public void LoadData(string key, out int value, int defaultValue)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue);
    }
    public void LoadData(string key, out string value, string defaultValue)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue);
    }
    /// <summary>
    /// The default element and size are passed through unchanged; how they fill a missing array is
    /// up to InformationManager.
    /// </summary>
    public void LoadData(string key, out int[] value, int defaultValue, int defaultSize)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue, defaultSize);
    }
    public void LoadData(string key, out string[] value, string defaultValue, int defaultSize)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue, defaultSize);
    }
    public void LoadData(string key, out bool[] value, bool defaultValue, int defaultSize)
    {
        InformationManager.instance.LoadData(key, out value, defaultValue, defaultSize);
    }
    
    public void UpdateSettings(kSettings setting, int value)
    {
        InformationManager.instance.UpdateSettings(setting, value);
    }
    
    public void UpdateSettings(kSettings setting, float value)
    {
        InformationManager.instance.UpdateSettings(setting, value);
    }
    
    public void UpdateSettings(kSettings setting, string value)
    {
        InformationManager.instance.UpdateSettings(setting, value);
    }
    
    /// <summary>
    /// Adds a delta to the stored value, which counts as 0 when the statistic is missing. For
    /// example, stored 5 and value 3 writes 8, and achievements then see an increase of 3.
    /// </summary>
    public void ModifyStatistics(kStatistics statistics, int value)
    {
        int currentValue;
        // Uses the static instance rather than this; both are the same object unless another
        // GameState has replaced instance.
        instance.GetStatistics(statistics, out currentValue, 0);
        currentValue += value;
        instance.UpdateStatistics(statistics, currentValue);
    }
    
    public void UpdateStatistics(kStatistics statistics, int value)
    {
        int currentValue;
        // The old value must be read before InformationManager stores the new one, because the
        // achievement call needs the difference. For example, old 10 and new 7 passes -3.
        instance.GetStatistics(statistics, out currentValue, 0);
        
        if( AchievementsSystem.instance!=null )
        {
            AchievementsSystem.instance.StatisticsStatIncreased(statistics, value-currentValue);
        }
        
        // Written only after the achievement notification, so that notification still sees the old
        // stored value.
        InformationManager.instance.UpdateStatistics(statistics, value);
        
        if( ExternalsEngine.instance.useFlurry )
        {
            // Produces text such as "Statistics: " plus the enum member name plus " new value: "
            // plus the new value.
            ExternalsEngine.instance.EventTriggered("Statistics: "+statistics.ToString()+" new value: "+value);
        }
    }
    
    public void GetStatistics(kStatistics statistic, out int value, int defaultValue)
    {
        InformationManager.instance.GetStatistics(statistic, out value, defaultValue);
    }
    public void GetStatistics(kStatistics statistic, out float value, float defaultValue)
    {
        InformationManager.instance.GetStatistics(statistic, out value, defaultValue);
    }
    public void GetStatistics(kStatistics statistic, out string value, string defaultValue)
    {
        InformationManager.instance.GetStatistics(statistic, out value, defaultValue);
    }
    
    public void GetSetting(kSettings setting, out int value, int defaultValue)
    {
        InformationManager.instance.GetSetting(setting, out value, defaultValue);
    }
    public void GetSetting(kSettings setting, out float value, float defaultValue)
    {
        InformationManager.instance.GetSetting(setting, out value, defaultValue);
    }
    public void GetSetting(kSettings setting, out string value, string defaultValue)
    {
        InformationManager.instance.GetSetting(setting, out value, defaultValue);
    }
    
    // MENUS
    public void ShowMenuWithAnimation(kMenuID menuID, kMenuAnimation menuAnimation)
    {
        OperationManager.instance.ShowMenuWithAnimation(menuID, menuAnimation);
    }
    public void HideMenuWithAnimation(kMenuID menuID, kMenuAnimation menuAnimation)
    {}
    // SCENES
    public void InitSceneWithID(kSceneID sceneID)
    {
        OperationManager.instance.InitSceneWithID(sceneID);
    }
    // GAME STATE
    public void PauseGame()
    {
        StateManager.instance.PauseGame();
    }
    public void ResumeGame()
    {
        StateManager.instance.ResumeGame();
    }
    
    public void EndGame(kGameEndReason gameEndReason)
    {
        StateManager.instance.EndGame(gameEndReason);
    }
    
    /// <summary>
    /// Goes straight to GameEngine, while InitSceneWithID above goes through OperationManager.
    /// </summary>
    public void InitScene(kSceneID sceneID)
    {
        GameEngine.instance.InitScene(sceneID);
    }
    public void InitMenuWithAnimation(GameObject menu, kMenuAnimation menuAnimation)
    {
        MenuEngine.instance.InitMenuWithAnimation(menu, menuAnimation);
    }
    public void ShowLoadingScreen(kSceneID sceneID)
    {
        MessageSystem.instance.ShowLoadingScreen(sceneID);
    }
    public void HideMessageSystem()
    {
        MessageSystem.instance.Hide();
    }
    
    /// <summary>
    /// Runs once, from Awake. Each clone becomes a child of this object, so they share its
    /// hierarchy.
    /// </summary>
    private void Initialize()
    {
        if(!initialize)
        {
            return;
        }
        
        Transform t = transform;
        GameObject child;
        
        child = Instantiate(dataCenter) as GameObject;
        // Setting transform.parent keeps each clone's world position rather than its local offset.
        child.transform.parent = t;
        // A fixed name replaces the "(Clone)" suffix that Unity appends to instantiated objects.
        child.name = "_DataCenter";
        
        child = Instantiate(inputController) as GameObject;
        child.transform.parent = t;
        child.name = "_InputController";
        
        child = Instantiate(menuEngine) as GameObject;
        child.transform.parent = t;
        child.name = "_MenuEngine";
        
        child = Instantiate(gameEngine) as GameObject;
        child.transform.parent = t;
        child.name = "_GameEngine";
        
        // Created last, after the data, input, menu and game objects; their Awake calls have
        // already run by the time this one is created.
        child = Instantiate(messageSystem) as GameObject;
        child.transform.parent = t;
        child.name = "_MessageSystem";
    }
}
