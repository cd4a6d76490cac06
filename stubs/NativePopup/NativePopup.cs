// Stands in for the native rate-us popup of the device: a plain stand-in written for this project.
// Show prints the popup and keeps it open; Answer closes it and, as a native plug-in's
// UnitySendMessage does, sends the chosen button's index ("0", "1", ...) to the named object.
using UnityEngine;

public static class NativePopup
{
	static string callbackObjectName;
	static string callbackMethodName;

	public static bool isOpen { get; private set; }
	public static string[] buttons { get; private set; }

	public static void Show(string title, string message, string[] buttons, string callbackObject, string callbackMethod)
	{
		NativePopup.buttons = buttons ?? new string[0];
		callbackObjectName = callbackObject;
		callbackMethodName = callbackMethod;
		isOpen = true;
		string line = "[popup] " + title + ": " + message;
		for (int i = 0; i < NativePopup.buttons.Length; i++)
			line += " [" + i + "] " + NativePopup.buttons[i];
		EngineHost.Output(line);
	}

	public static void Answer(int index)
	{
		if (!isOpen)
		{
			EngineHost.Output("[popup] no popup open");
			return;
		}
		isOpen = false;
		EngineHost.Output("[popup] answered " + index + (index >= 0 && index < buttons.Length ? " (" + buttons[index] + ")" : ""));
		GameObject target = GameObject.Find(callbackObjectName);
		if (target != null)
			target.SendMessage(callbackMethodName, index.ToString(), SendMessageOptions.DontRequireReceiver);
	}
}
