using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResponsiveButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	private Vector3 scale;
	public AudioClip onPressAudio;
	public KeyCode responseToKeyCode;
	public float onPressScale = 1.1f;

	// Use this for initialization
	void Start () {
		scale = GetComponent<RectTransform>().localScale;
		// This overrides any value set in the Inspector, so the press scale is always 1.1.
		onPressScale = 1.1f;
	}
	
	// Update is called once per frame
	void Update () {
		// A key press is forwarded once, in the frame the key goes down, as a submit to this button.
		// ResetInputAxes keeps a held key from firing again on the same frame's input.
		if(responseToKeyCode != 0 && Input.GetKeyDown (responseToKeyCode)){
			Input.ResetInputAxes();
			
			PointerEventData data = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute<ISubmitHandler>(gameObject, data,ExecuteEvents.submitHandler);
		}
	}

	bool IsInteractable(){
		return GetComponent<Button>().IsInteractable ();
	}

	#region callbacks
	public void OnPointerDown(PointerEventData data){
		if(IsInteractable ()){
			// The press scale is based on the scale cached in Start.
			GetComponent<RectTransform>().localScale = scale * onPressScale;
			AudioManager.instance.PlayOneShot (onPressAudio);
		}
	}

	public void OnPointerUp(PointerEventData data){
		if(IsInteractable ()){
			GetComponent<RectTransform>().localScale = scale;
		}
	}
	#endregion
}
