using System.Collections;
using CnControls;
using UnityEngine;

/// <summary>
/// The player's rider. Enabling the GAME screen starts a round (counters, bots, the player, the
/// HUD) one frame later, when everything on that screen is awake; disabling it ends the round.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    #region Fields
    private static PlayerManager _instance;

    public RiderScriptableObject config;

    public Rider singleRider;
    /// <summary>
    /// Kept after the player's death, so the round still knows the player's side.
    /// </summary>
    public int singleRiderTeamId;
    public Equipment.NameSetProfile nameSetProfile;

    private InputDataEntity inputDataEntity;

    public float Radius
    {
        get
        {
            return config.spawnRadius_Player;
        }
    }
    #endregion

    #region Singleton
    public static PlayerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    #region Round
    private void OnEnable()
    {
        StartCoroutine(IStartRound());
    }

    private void OnDisable()
    {
        RemoveHard();
    }

    private IEnumerator IStartRound()
    {
        yield return null;

        UiSystem.Instance.StartGame();

        // In TEAM the player's side is drawn first, so the bots fill both teams around it.
        singleRiderTeamId = AllGameSceneManager.CurrentMode == GameMode.TEAM ? Random.Range(1, 3) : 0;
        BotManager.Instance.StartRound();
        CreateSingleRider();

        UiTop5.Instance.InitHUD();
        UiTopKingAndTeam.Instance.InitHUD();
    }

    private void CreateSingleRider()
    {
        Vector2 pos = MathUtils.PosAvailableToSpawnSingle(true);
        RiderDataEntity riderDataEntity = new RiderDataEntity(pos.x, pos.y);
        riderDataEntity.name = Prefs.playerNickname;
        riderDataEntity.riderType = BaseRiderType.ENEMY_PLAYER_RIDER;
        riderDataEntity.direction = Vector2.up;
        riderDataEntity.setProfile = GetSetProfile();
        riderDataEntity.riderTeamId = singleRiderTeamId;
        if (singleRiderTeamId != 0)
        {
            BotManager.Instance.SetTeamColour(ref riderDataEntity.setProfile, singleRiderTeamId);
        }
        nameSetProfile = riderDataEntity.setProfile.nameSetProfile;

        GameObject riderGo = Factory.riderFactory.Create(riderDataEntity);
        riderGo.transform.parent = transform;
        singleRider = riderGo.GetComponent<Rider>();
        singleRider.UpdateUserGameData(new UserGameData { stateStartBigger = PlayerInfo.startBigger });

        inputDataEntity = new InputDataEntity(riderDataEntity.id);
        UiRadar.Instance.AddMe(riderDataEntity);
        UiSystem.Instance.joystick.InitHead(riderGo.transform);
    }

    /// <summary>
    /// The saved skin; the character is the set profile with the same weapon, garment and tattoo.
    /// </summary>
    private Equipment.SetProfile GetSetProfile()
    {
        SkinStateData skinStateData = PlayerInfo.Instance.GetSkinsStates();
        if (skinStateData == null) return config.listSetProfile[0];

        SkinStateData.SkinItemsSelected selected = skinStateData.skinItemsSelected;
        Equipment.SetProfile setProfile = new Equipment.SetProfile();
        setProfile.nameSetProfile = Equipment.NameSetProfile.NONE;
        foreach (Equipment.SetProfile item in config.listSetProfile)
        {
            if (item.weaponIndex == selected.weaponIndex && item.garmentIndex == selected.garmentIndex && item.tattoIndex == selected.tattoIndex)
            {
                setProfile.nameSetProfile = item.nameSetProfile;
                break;
            }
        }
        setProfile.weaponIndex = selected.weaponIndex;
        setProfile.garmentIndex = selected.garmentIndex;
        setProfile.tattoIndex = selected.tattoIndex;
        setProfile.colourIndex = selected.colourIndex;
        SkinStateData.RGBAColor c = selected.rgbaColor;
        setProfile.color = new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        return setProfile;
    }

    private void Update()
    {
        if (singleRider == null) return;

        inputDataEntity.axis = new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
        inputDataEntity.jump = CnInputManager.GetButton("Jump");
        singleRider.UpdateInputData(inputDataEntity);
        singleRider.UpdateMe();
    }
    #endregion

    #region Remove
    /// <summary>
    /// The player's death: the place bonus is settled while the bots still count.
    /// </summary>
    public void Remove()
    {
        UiGameOver.Instance.SetStateAllowGiveBonus();
        singleRider = null;
    }

    public void RemoveHard()
    {
        if (singleRider != null)
        {
            singleRider.DeathRoutineHard();
            singleRider = null;
        }
    }
    #endregion
}
