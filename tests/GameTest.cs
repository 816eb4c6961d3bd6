using System;
using System.Linq;
using System.Reflection;
using Soomla.Profile;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared state; scenes are built the way Unity holds them: under an inactive root,
/// fields set, then activated.
/// </summary>
public abstract class GameTest {
	protected static GameState gs { get { return GameState.instance; } }

	static readonly Type[] kit = { typeof(Image), typeof(Button), typeof(Text), typeof(Animator), typeof(AudioSource) };

	protected GameTest() {
		Host.Reset();
		foreach (Type t in typeof(Splash).Assembly.GetTypes().Where(t => t.Namespace != null && t.Namespace.StartsWith("Soomla"))) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)) {
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			}
		}
		typeof(GameState).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(AdMob).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new AdMob());
		MarketBilling.Pays = false;
		SoomlaProfile.Logout(Provider.FACEBOOK);
	}

	/// <summary>
	/// Runs Splash.Start as the engine does (store, profile, levels, rewards), then removes the splash before it
	/// leaves for Mainmenu.
	/// </summary>
	protected static void Start() {
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<Splash>();
		Host.Frame();
		UnityEngine.Object.Destroy(splash);
		Host.Frame();
	}

	protected static GameObject Root() {
		GameObject root = new GameObject("Canvas");
		root.SetActive(false);
		root.AddComponent<Canvas>();
		return root;
	}

	/// <summary>
	/// An object under parent with the engine's usual UI components.
	/// </summary>
	protected static GameObject Child(GameObject parent, string name, bool active = true) {
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.SetParent(parent.transform);
		foreach (Type k in kit) AddComponent(go, k);
		return go;
	}

	protected static GameObject Prefab(Type type = null) {
		GameObject p = Host.Prefab(new GameObject("prefab"));
		foreach (Type k in kit) AddComponent(p, k);
		if (type != null) Wire(AddComponent(p, type));
		return p;
	}

	protected static T Add<T>(GameObject parent, Action<T> set = null, bool active = true) where T : Component {
		T c = (T)AddComponent(Child(parent, typeof(T).Name, active), typeof(T));
		if (set != null) set(c);
		return Wire(c);
	}

	static Component AddComponent(GameObject go, Type type) {
		Component c = (Component)typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
		return c ?? (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}

	/// <summary>
	/// Gives each unset reference of a game behaviour what the scene would: an object under it (a game object
	/// inactive; a component active unless it is a panel or prompt, its own references given the same way),
	/// 15 of each array, a new asset; a field named *Prefab gets a prefab.
	/// </summary>
	protected static T Wire<T>(T c) where T : Component {
		foreach (FieldInfo f in c.GetType().GetFields()) {
			Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
			if (f.GetValue(c) != null || !typeof(UnityEngine.Object).IsAssignableFrom(e)) continue;
			Array a = Array.CreateInstance(e, t.IsArray ? 15 : 1);
			for (int i = 0; i < a.Length; i++) a.SetValue(Make(e, c.gameObject, f.Name), i);
			f.SetValue(c, t.IsArray ? a : a.GetValue(0));
		}
		return c;
	}

	static UnityEngine.Object Make(Type t, GameObject parent, string name) {
		if (name.EndsWith("Prefab")) return Prefab();
		if (t == typeof(GameObject)) return Child(parent, name, false);
		if (!typeof(Component).IsAssignableFrom(t)) return (UnityEngine.Object)Activator.CreateInstance(t);
		Component c = AddComponent(Child(parent, name, !t.Name.EndsWith("Panel") && !t.Name.EndsWith("Prompt")), t);
		return t.Namespace == null ? Wire(c) : c;
	}

	protected static GameManager Manager(GameObject root) {
		return Add<GameManager>(root, gm => {
			gm.audioManagerPrefab = Prefab(typeof(AudioManager));
			gm.shopPrefab = Prefab(typeof(ShopScreen));
		});
	}

	/// <summary>
	/// The Gameplay scene: the manager, and the quiz with its panels (one purchase prompt), choices A to D, question
	/// values 100 to 1500, the bad guys hidden until a level shows one.
	/// </summary>
	protected static QAController Gameplay() {
		GameObject root = Root();
		GameManager gm = Manager(root);
		QAController qa = Add<QAController>(root, q => {
			q.choices = Enumerable.Range(1, 4).Select(i => Add<Choice>(root, c => c.choice = i)).ToArray();
			q.questionCoins = Enumerable.Range(1, 15).Select(i => i * 100).ToArray();
			q.coinBoostPanel = Add<CoinBoostPanel>(root, null, false).gameObject;
			q.bgBuilding = Child(root, "bgBuilding");
			q.badGuy = Add<Image>(root, null, false);
			q.cnyBadGuy = Add<Image>(root, null, false);
		});
		qa.callPanel.prompt = gm.purchasePrompt;
		Child(qa.resultPanel, "Right");
		Child(qa.resultPanel, "Wrong");
		root.SetActive(true);
		return qa;
	}

	/// <summary>
	/// Starts a level in the Gameplay scene after the start has run: its first question is on screen.
	/// </summary>
	protected static QAController Play(string stage = "STAGE1", int level = 1) {
		Start();
		gs.currentStage = stage;
		gs.currentLevel = level;
		QAController qa = Gameplay();
		Host.Frame();
		return qa;
	}

	/// <summary>
	/// Presses the choice with the right answer, or a wrong one, and lets the answer play out.
	/// </summary>
	protected static void Answer(QAController qa, bool right) {
		int ans = qa.currentQuestion().ANS;
		qa.choices[right ? ans - 1 : ans % 4].OnClick();
		Host.Run(3);
	}
}
