using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Answer button for one choice number. OnClick starts QAController's selectedAnswer coroutine with
/// this choice. The colour methods set the disabled colour and then disable the button, so it shows
/// that colour until resetColor enables it again.
/// </summary>
public class Choice : MonoBehaviour {
	public int choice;
	public Color rightColor;
	public Color wrongColor;
	Button button;

	// Use this for initialization
	void Start () {
		// The colour methods rely on this field, so they need Start to have run first.
		button = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void changeRightColor(){
		ColorBlock cb = button.colors;
		cb.disabledColor = rightColor;
		button.colors = cb;
		button.interactable=false;
	}

	public void changeWrongColor(){
		ColorBlock cb = button.colors;
		cb.disabledColor = wrongColor;
		button.colors = cb;
		button.interactable=false;
	}

	public void resetColor(){
		button.interactable=true;
	}

	public void OnClick() {
		StartCoroutine(QAController.instance.selectedAnswer(this));
	}

	/// <summary>
	/// Reads and writes the Animator's Disappear bool, so the animator controller must define that
	/// parameter.
	/// </summary>
	public bool disappeared{
		get{return this.GetComponent<Animator>().GetBool("Disappear");}
		set{this.GetComponent<Animator>().SetBool("Disappear", value);}
	}
}
