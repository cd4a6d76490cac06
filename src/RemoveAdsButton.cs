/*
 * Unity component that exposes a parameterless OnClick method with an empty body.
 */
using UnityEngine;

public class RemoveAdsButton : MonoBehaviour {

	void OnClick () 
    {
	}
}
