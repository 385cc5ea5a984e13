/*
 * UI button that sets FPSController's static horizontal input to -1 or +1 while pressed, depending
 * on is_Left, and back to 0 on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Left_Right_Btn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public bool is_Left;

	public void OnPointerDown(PointerEventData eventData)
	{
		if (is_Left) {
			FPSController._horizontalInput = -1;
		} else {	
			FPSController._horizontalInput = 1;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		FPSController._horizontalInput = 0;
	}
}
