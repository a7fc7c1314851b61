/*
 * Drives the currency display and the ruby reward animation. ShowMoneyGO chooses which of two
 * balance objects is visible for a given scene. ClaimEffect spawns a ruby prefab under the
 * RubyFlyContainer object and moves it along a curved path from startPositionTr to the Ruby child
 * of rubyBalanceTr.
 */
using UnityEngine;

public class UiFlyingGemPanel : MonoBehaviour
{
    public static UiFlyingGemPanel _instance;

    public static UiFlyingGemPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UiFlyingGemPanel>();
            }
            return _instance;
        }
    }

    public GameObject MoneyGOHome;
    public GameObject MoneyGOSkins;

    [Header("Prefab starFly:")]
    public GameObject rubyFlyPrefab;
    public Transform rubyBalanceTr;
    public Transform startPositionTr;

    /// <summary>
    /// Awake overwrites the cached instance, so the getter returns this object without searching
    /// the scene.
    /// </summary>
    public void Awake()
    {
        _instance = this;
    }

    public void ShowMoneyGO(AllGameSceneManager.NameScene nameScene)
    {
        // Only START and SKINS show a balance object, and GAME and CONTROLS hide both. Any other
        // scene value leaves them as they are.
        switch (nameScene)
        {
            case AllGameSceneManager.NameScene.START:
                MoneyGOHome.SetActive(true);
                MoneyGOSkins.SetActive(false);
                break;
            case AllGameSceneManager.NameScene.GAME:
                MoneyGOHome.SetActive(false);
                MoneyGOSkins.SetActive(false);
                break;
            case AllGameSceneManager.NameScene.SKINS:
                MoneyGOHome.SetActive(false);
                MoneyGOSkins.SetActive(true);
                break;
            case AllGameSceneManager.NameScene.CONTROLS:
                MoneyGOHome.SetActive(false);
                MoneyGOSkins.SetActive(false);
                break;
        }
    }

    public void ClaimEffect(int bonusQuantity)
    {
        var startPos = startPositionTr.position;
        var rubyTarget = rubyBalanceTr.Find("Ruby");
        var controllPoint = CUtils.GetMiddlePoint(startPos, rubyTarget.position, -0.4f);

        var container = GameObject.FindWithTag("RubyFlyContainer").transform;

        // iTween follows these three points in order. The middle point comes from CUtils using an
        // offset of -0.4.
        Vector3[] path = { startPos, controllPoint, rubyTarget.position };

        var rubyFly = Instantiate(rubyFlyPrefab);
        rubyFly.transform.SetParent(container);

        rubyFly.transform.position = startPos;
        // When the move ends, iTween calls OnMoveCompleteWithCountRuby on the spawned object with
        // bonusQuantity, so the prefab needs a component with that method.
        iTween.MoveTo(rubyFly, iTween.Hash("path", path, "time", 1f, "oncomplete", "OnMoveCompleteWithCountRuby", "oncompleteparams", bonusQuantity));
        iTween.ScaleTo(rubyFly, iTween.Hash("scale", Vector3.one, "time", 0.3f));
    }
}
