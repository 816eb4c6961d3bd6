using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the question number as a sprite, one sprite per value from 1 to 15.
/// </summary>
public class QuestionNumber : MonoBehaviour {
	public Sprite[] sprites;
	private int _q = 1;
	public int q
	{
		set
		{
			// Values outside 1 to 15 are ignored, and the previous number and sprite stay.
			if (value <= 15 && value >= 1)
			{
				_q = value;
				GetComponent<Image>().sprite = sprites[_q - 1];
			}
		}
		get
		{
			return _q;
		}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
