/*
 * During a drag, enlarges the handle to 1.4 times and the slider to 1.2 times and shows the glow;
 * ending the drag restores unit scale and hides the glow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Slider_Handle_Glow : MonoBehaviour,IBeginDragHandler,IEndDragHandler {

	public GameObject glow;
	public Transform slider;
	public Transform handle;

	public void OnBeginDrag( PointerEventData ped  )
	{
		handle.localScale = new Vector3 (1.4f, 1.4f, 1.4f);
		slider.localScale = new Vector3(1.2f,1.2f,1.2f);
		glow.SetActive (true);

	}

	public void OnEndDrag( PointerEventData ped  )
	{
		handle.localScale = new Vector3 (1f, 1f, 1f);
		slider.localScale = new Vector3(1f,1f,1f);
		glow.SetActive (false);
	}
}
