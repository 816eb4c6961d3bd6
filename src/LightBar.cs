using UnityEngine;

/// <summary>
/// One light per question; the lights up to the current question number are on.
/// </summary>
public class LightBar : MonoBehaviour {
	public GameObject[] lights;

	public void update(int q) {
		for (int i = 0; i < this.lights.Length; i++) {
			this.lights[i].SetActive(i < q);
		}
	}
}
