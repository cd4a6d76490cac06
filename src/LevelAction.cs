/*
 * Acts as a level-select button that shows its level number and stored time once the level is
 * unlocked, and starts that level on click. It subscribes to the unlock and new-time events in
 * Start and unsubscribes in OnDestroy, then reruns Init or refreshes the time label when those
 * events fire.
 */
using UnityEngine;

public class LevelAction : MonoBehaviour {

    public UILabel label;
    public UILabel time;
    public UISprite sprite;
    /// <summary>
    /// Starts false and is only set true by Init.
    /// </summary>
    private bool isAvailable;
    public int level = 1;

	// Use this for initialization
	void Start () {
        Init();
        GameEvents.levelUnlocked += OnLevelUnlocked;
        GameEvents.newTime += OnNewTime;
	}

    void OnDestroy() {
        GameEvents.levelUnlocked -= OnLevelUnlocked;
        GameEvents.newTime -= OnNewTime;
    }

    void OnClick() {
        if (isAvailable) {
            // While a load or menu animation is underway, the click only plays the refusal sound,
            // so a second load can't start.
            if (!Loader.instance.loading && !MenuController.instance.animating) {
                GameController.instance.currentLevel = level;
                MenuController.instance.TurnOffCurrentMenu();
                Loader.instance.LoadLevelAsync("StoryMode");
                MasterAudio.PlaySound("Click", "Click");

            }
            else {
                MasterAudio.PlaySound("Click", "canttouchme");
            }
        }
        else {
            MasterAudio.PlaySound("Click", "canttouchme");
        }
    }

    void OnLevelUnlocked() {
        Init();
    }

    void OnNewTime() {
        string _sec;
        // Shows "00:00" when no time is stored under this level's key.
        GameState.instance.LoadData("StatTimeForLevel_"+level.ToString(), out _sec, "00:00");
        time.text = _sec;
    }


    void Init() {
        // With level 3 and unlockedLevels 2 the sprite stays visible and the button stays
        // unavailable; at unlockedLevels 3 it unlocks.
        if (level <= GameController.instance.unlockedLevels) {
            sprite.gameObject.SetActive(false);
            label.text = level.ToString();
            isAvailable = true;

            string _sec;
            GameState.instance.LoadData("StatTimeForLevel_" + level.ToString(), out _sec, "00:00");
            time.text = _sec;
        }
    }
}
