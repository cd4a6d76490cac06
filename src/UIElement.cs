using UnityEngine;

/// <summary>
/// {"Ultimate - multi elemnt UIButton class"}; 
/// 	{"I know it has many settings, but it is so much O.O.P. that I just love it"}
/// </summary>

public class UIElement : MonoBehaviour
{
	#region Public S E T T I N G S
	public bool tapGestureEnabled;												// Enable/disable tap gesture
	public bool clickGestureEnabled = true;										// Enable/disable click gesture
	
	public kReceiver[] receiver;
	public int[] operation;
	public int[] range;
	public UIElement.Multitype[] param;
	#endregion
	
    void OnPress(bool isDown)
    {
    }
	
	/// <summary>
	/// {"Click gesture implemented"}
	/// </summary>	
	void OnClick()
	{
		if (clickGestureEnabled) 
		{
            PerformOperation();
        }
	}
	
	void PerformOperation()
	{
		// Operations are parallel arrays: receiver[i], operation[i] and range[i] describe call i.
		int loop = operation.Length;
		int count = 0;

		for (int i = 0; i < loop; i++) 
		{
			int secondaryCount = 0;
			// range[i] params are taken in order from a flat list; ranges 2 and 1 give param[0..1]
			// then param[2].
			Multitype[] sequence = new Multitype[range[i]];
			
			for (int j = count; j < count + range[i]; j++)
			{
				sequence[secondaryCount] = param[j]; 
				secondaryCount++;
			}
			
			count += range[i];
			
			Receiver.instance.PerformOperationWith(receiver[i], operation[i], sequence, UICamera.currentTouchID);
		}
	}
	
	[System.Serializable]
	public class Multitype {
		public int intValue;
		public float floatValue;
		public string stringValue;
		public Vector3 vector3Value;
		public GameObject gameObjectValue;
		
		public void Reset()
		{
			intValue = 0;
			floatValue = 0;
			stringValue = string.Empty;
			vector3Value = Vector3.zero;
			gameObjectValue = null;
		}
		
		public void Set( GameObject value )
		{
			gameObjectValue = value;
		}
		
		public void Set( Vector3 value )
		{
			vector3Value = value;
		}
		
		public void Set( int value ) 
		{
			intValue = value;
		}
		
		public void Set( float value ) 
		{
			floatValue = value;
		}
		
		public void Set( string value ) 
		{
			stringValue = value;
		}
	}
}
