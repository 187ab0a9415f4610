/*
 * Turns pointer presses and drags on a UI background image into a joystick vector and moves the
 * knob image, its first child, to match. Each frame it sets four static direction flags on
 * cameracontrol when the knob lies more than 100 units from centre on an axis. Horizontal and
 * Vertical return the touch vector, or Unity's input axes when that component is zero. Releasing
 * resets both vector and knob.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlAnalog : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	public Image bgImg;
	public Image joystickImg;
	private Vector3 inputVector;

	void Start () {

		bgImg = GetComponent<Image> ();
		joystickImg = transform.GetChild (0).GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The knob offset never exceeds the background size divided by 1.3, so these 100-unit
		// thresholds can only trip when the background is over 130 units wide or tall.
		if (joystickImg.rectTransform.anchoredPosition.x > 100) {

			cameracontrol.kanan = true;
		} else {

			cameracontrol.kanan = false;
		}

		if (joystickImg.rectTransform.anchoredPosition.x < -100) {
			
			cameracontrol.kiri = true;
		} else {

			cameracontrol.kiri = false;
		}

		if (joystickImg.rectTransform.anchoredPosition.y > 100) {

			cameracontrol.atas = true;
		} else {

			cameracontrol.atas = false;
		}

		if (joystickImg.rectTransform.anchoredPosition.y < -100) {

			cameracontrol.bawah = true;
		} else {

			cameracontrol.bawah = false;
		}

	}

	public virtual void OnDrag (PointerEventData ped) {

		Vector2 pos;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle (bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos)) {

			// The local point is relative to the background's pivot. For example, x=50 on a
			// 200-wide background gives 0.25, which is doubled to 0.5 and places the knob at
			// 0.5*200/1.3≈76.9.
			pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
			pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

			inputVector = new Vector3 (pos.x * 2f, 0, pos.y * 2f);
			// Clamping to length 1 keeps diagonal drags on a circle.
			inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

			joystickImg.rectTransform.anchoredPosition = 
				new Vector2 (inputVector.x * (bgImg.rectTransform.sizeDelta.x / 1.3f), 
					inputVector.z * (bgImg.rectTransform.sizeDelta.y / 1.3f));
		

		}
	
	}

	public virtual void OnPointerDown (PointerEventData ped) {

		OnDrag (ped);
	}

	public virtual void OnPointerUp (PointerEventData ped) {
		
		inputVector = Vector3.zero;
		joystickImg.rectTransform.anchoredPosition = Vector3.zero;
	}

	public float Horizontal() {

		// A zero component means no touch input on that axis.
		if (inputVector.x != 0)
			return inputVector.x;
		else
			return Input.GetAxis ("Horizontal");
	}

	public float Vertical() {

		if (inputVector.z != 0)
			return inputVector.z;
		else
			return Input.GetAxis ("Vertical");
	}
}
