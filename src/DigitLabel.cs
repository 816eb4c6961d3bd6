/*
 * Draws a decimal number as a row of sprite images under this transform. updateLabel stores the
 * value, removes the previous images and splits the text at the dot. It then lays out the whole
 * digits left to right with a comma after each thousands group, followed by a dot and the fraction
 * digits. Awake draws defaultValue, and currentValue returns the last value drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class DigitLabel : MonoBehaviour {

	public GameObject digitPrefab;
	public GameObject commaPrefab;
	public GameObject dotPrefab;
	/// <summary>
	/// Indexed by digit value, so it needs ten sprites ordered 0 to 9.
	/// </summary>
	public Sprite[] digitSprites;
	
	public int defaultValue;
	decimal _currentValue;
	
	public float digitWidth = 50;
	public float commaWidth = 20;
	public float commaOffsetY = -10;
	public float dotOffsetX = -15;
	
	// Use this for initialization
	void Awake () {
		updateLabel(defaultValue);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public decimal currentValue{
		get{return _currentValue;}
	}
	
	public void updateLabel(decimal Value){
		_currentValue = Value;
		foreach (Transform child in transform) {
			// Destroy takes effect at the end of the frame, so looping over the children is not
			// disturbed, though the old images still exist until then.
			Destroy(child.gameObject);
		}
		// The invariant culture always uses a dot as the separator, so IndexOf finds it on any
		// device locale. decimal keeps trailing zeros, so 1.50 draws two fraction digits.
		string str = Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		int pos = str.IndexOf(".");
		string dec = pos >= 0 ? str.Substring(pos+1) : string.Empty;
		if(pos>=0){
			str = str.Substring(0, pos);
		}
		
		float xpos = 0;
		int i=1;
		foreach( char c in str){
			GameObject digitImg = Instantiate ( digitPrefab ) as GameObject;
			digitImg.GetComponent<Image>().sprite = digitSprites[System.Convert.ToInt32(c.ToString())];
			digitImg.GetComponent<RectTransform>().SetParent ( transform );
			digitImg.GetComponent<RectTransform>().localScale = Vector3.one;
			digitImg.GetComponent<RectTransform>().localPosition = new Vector3(xpos, 0, 0);
			xpos += digitWidth;
			// A comma follows a digit when the digits left after it are a multiple of three. For
			// 1234567 that happens at i=1 (six left) and i=4 (three left), giving 1,234,567. The
			// last digit is excluded by str.Length>i.
			if(str.Length>i && ((str.Length-i)%3==0)){
				GameObject commaImg = Instantiate ( commaPrefab ) as GameObject;
				commaImg.GetComponent<RectTransform>().SetParent ( transform );
				commaImg.GetComponent<RectTransform>().localScale = Vector3.one;
				commaImg.GetComponent<RectTransform>().localPosition = new Vector3(xpos, commaOffsetY, 0);
				xpos += commaWidth;
			}
			i++;
		}
		if(dec.Length>0){
			GameObject commaImg = Instantiate ( dotPrefab ) as GameObject;
			commaImg.GetComponent<RectTransform>().SetParent ( transform );
			commaImg.GetComponent<RectTransform>().localScale = Vector3.one;
			// The dot shares the comma's vertical offset, is shifted left by dotOffsetX, and
			// advances the position by commaWidth.
			commaImg.GetComponent<RectTransform>().localPosition = new Vector3(xpos+dotOffsetX, commaOffsetY, 0);
			xpos += commaWidth;
			foreach( char c in dec){
				GameObject digitImg = Instantiate ( digitPrefab ) as GameObject;
				digitImg.GetComponent<Image>().sprite = digitSprites[System.Convert.ToInt32(c.ToString())];
				digitImg.GetComponent<RectTransform>().SetParent ( transform );
				digitImg.GetComponent<RectTransform>().localScale = Vector3.one;
				digitImg.GetComponent<RectTransform>().localPosition = new Vector3(xpos, 0, 0);
				xpos += digitWidth;
			}
		}
		
	}
}
