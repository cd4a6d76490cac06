/*
 * Dispatches menu operations given as integer codes and Multitype parameter arrays to the
 * MenuManager, GameState, GameEngine and Receiver singletons. Each Perform method casts the code
 * to its operation enum and reads parameters by position; codes with no case are logged and
 * ignored.
 */
using UnityEngine;

public class MenuEngine : MonoBehaviour
{
	
	//============================ ORIGINAL ========================
	public static MenuEngine instance;
	
	public void Awake()
	{
		instance = this;	
	}
	
	public void DestroyMenuWithAnimation(kMenuID menuID, kMenuAnimation menuAnimation)
	{
		MenuManager.instance.DestroyMenuWithAnimation(menuID,menuAnimation);
	}
	
	/// <summary>
	/// Forwarded unchanged to Receiver along with the finger that triggered it.
	/// </summary>
	public void PerformOperationWith(kReceiver receiver, int operation, UIElement.Multitype[] param, int fingerID)
	{
		Receiver.instance.PerformOperationWith(receiver,operation, param, fingerID);
	}
	
	/// <summary>
	/// With a finger id the touch goes to Receiver; the overload without one goes to GameEngine.
	/// </summary>
	public void TouchedAtPoint(Vector2 point, int fingerID)
	{
		Receiver.instance.TouchedAtPoint(point, fingerID);
	}
	
	public void InitMenuWithAnimation(GameObject menu, kMenuAnimation menuAnimation)
	{
		MenuManager.instance.InitMenuWithAnimation(menu,menuAnimation);
	}
	
	public void TouchedAtPoint(Vector2 point)
	{
		GameEngine.instance.TouchedAtPoint(point);
	}
	
	public void PerformMenuEngineOperationWith(int operation, UIElement.Multitype[] param)
	{
		switch((kMenuEngineOperation)operation)
		{
		case kMenuEngineOperation.DestroyMenuWithAnimation:
			// param[0] holds the menu id and param[1] the animation.
			MenuManager.instance.DestroyMenuWithAnimation((kMenuID)param[0].intValue,(kMenuAnimation)param[1].intValue);
			break;
		default:
			Debug.Log("[MenuEngine] PermormMenuEngineOperationWith: " + operation.ToString() + " wrong operation");
			break;
		}
	}
	
	public void PerformGameStateOperationWith(int operation, UIElement.Multitype[] param)
	{
		switch((kGameStateOperation)operation)
		{
		case kGameStateOperation.LoadScene:
			// LoadScene reads only param[0] as the scene id.
			GameState.instance.InitSceneWithID((kSceneID)param[0].intValue);
			break;
		case kGameStateOperation.ShowMenu:
			GameState.instance.ShowMenuWithAnimation((kMenuID)param[0].intValue,(kMenuAnimation)param[1].intValue);
			break;
		case kGameStateOperation.PauseGame:
			GameState.instance.PauseGame();
			break;
		case kGameStateOperation.ResumeGame:
			GameState.instance.ResumeGame();
			break;
		case kGameStateOperation.UpdateSettings:
		{
			// param[0] picks the setting and param[2] carries its value; param[1] is not read
			// here. A setting with no case does nothing.
			switch((kSettings)param[0].intValue)
			{
			case kSettings.SettingsVolume :
				GameState.instance.UpdateSettings((kSettings)param[0].intValue,param[2].floatValue);
				break;
			case kSettings.SettingsLOD :
				GameState.instance.UpdateSettings((kSettings)param[0].intValue,param[2].intValue);
				break;
			case kSettings.SettingsDifficulty :
				GameState.instance.UpdateSettings((kSettings)param[0].intValue,param[2].intValue);
				break;
			case kSettings.SettingsUsername :
				// The username is read from the UIInput on the object passed in param[2].
				GameState.instance.UpdateSettings((kSettings)param[0].intValue,param[2].gameObjectValue.GetComponent<UIInput>().value);						
				break;
			}
			break;
		}
		default:
			Debug.Log("[MenuEngine] PerformGameStateOperationWith: " + operation.ToString() + " wrong operation");
			break;
		}
	}
	
	public void PerformGameEngineOperationWith(int operation, UIElement.Multitype[] param)
	{
		switch((kGameEngineOperation)operation)
		{
		case kGameEngineOperation.AnalogInput:
			// Both the vector and the integer are read from the same parameter.
			GameEngine.instance.AnalogInput(param[0].vector3Value, param[0].intValue);
			break;
		case kGameEngineOperation.ButtonPress:
			GameEngine.instance.ButtonPress(param[0].intValue);
			break;	
		default:
			Debug.Log("[MenuEngine] PerformGameEngineOperationWith: " + operation.ToString() + " wrong operation");
			break;
		}
	}
	
	
}
