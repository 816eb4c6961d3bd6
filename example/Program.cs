// The host's part for the start, as Unity's player does it: the Splash scene holds one object with Splash;
// frames of simulated time run until the game itself loads Mainmenu.
using UnityEngine;

Host.Scene("Splash", () => new GameObject("Splash").AddComponent<Splash>());
Application.LoadLevel("Splash");
for (int frame = 0; frame < 1000 && Application.loadedLevelName != "Mainmenu"; frame++) {
	Host.Frame(0.1f);
}
