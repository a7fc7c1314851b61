/*
 * Quit confirmation panel: it opens over a lock panel in the menu, or in the game scene when the
 * game-over screen exists and is closed. Its background is opaque in the menu and partly
 * see-through in game. Quitting closes it, stops a running game and goes back one scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiQuitPanel : MonoBehaviour
{
	public static UiQuitPanel _instance;
	public static UiQuitPanel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<UiQuitPanel>();
			}
			return _instance;
		}
	}

	public GameObject lockPanel;
	public GameObject targetPanel;

	public Image targetPanelBgImage;

	public void Awake () 
	{
		_instance = this;

		OnClose ();
	}

	public void OnOpen ()
	{
		if (AllGameSceneManager.Instance.currentNameScene == AllGameSceneManager.NameScene.MENU)
			open ();
		// In the game scene it opens only when a game-over screen exists and is not open.
		if (AllGameSceneManager.Instance.currentNameScene == AllGameSceneManager.NameScene.GAME)
		{
			if (UiGameOver.Instance != null)
			{
				if (!UiGameOver.Instance.IsOpen)
					open ();
			}
		}
	}

	void open ()
	{
		targetPanel.SetActive (true);
		lockPanel.SetActive (true);


		SetBgImageOpacity ();
	}

	public void SetBgImageOpacity ()
	{
		Color32 color32 = targetPanelBgImage.color;
		// Alpha 255 is opaque and 200 is about 78 percent; other scenes keep the image's current
		// alpha.
		if (AllGameSceneManager.Instance.currentNameScene == AllGameSceneManager.NameScene.MENU)
			color32.a = 255;
		else if (AllGameSceneManager.Instance.currentNameScene == AllGameSceneManager.NameScene.GAME)
			color32.a = 200;
		
		targetPanelBgImage.color = color32;
	}

	public void OnClose ()
	{
		targetPanel.SetActive (false);
		lockPanel.SetActive (false);
	}

	public void OnQuit ()
	{
		OnClose ();

		if (AllGameSceneManager.Instance.currentNameScene == AllGameSceneManager.NameScene.GAME)
			UiGameOver.Instance.StopGame ();

		AllGameSceneManager.Instance.BackScene ();
	}
}
