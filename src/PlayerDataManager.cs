/*
 * On Start, makes sure saved skin states exist. If PlayerInfo returns none, it stores a default:
 * weapon 0, garment and tattoo at -1, colour 0, and all four colour channels at 255.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDataManager : MonoBehaviour
{
    private void Start()
    {
        LoadItemsStates();
    }

    private void LoadItemsStates()
    {
        print("PlayerDataManager - LoadItemsStates");

        SkinStateData skinStateData = PlayerInfo.Instance.GetSkinsStates();
        // Existing saved states are left untouched; only a missing record gets these defaults.
        if (skinStateData == null)
        {
            skinStateData = new SkinStateData();
            skinStateData.skinItemsSelected = new SkinStateData.SkinItemsSelected();
            skinStateData.skinItemsSelected.weaponIndex = 0;
            skinStateData.skinItemsSelected.garmentIndex = -1;
            skinStateData.skinItemsSelected.tattoIndex = -1;

            skinStateData.skinItemsSelected.colourIndex = 0;
            skinStateData.skinItemsSelected.rgbaColor = new SkinStateData.RGBAColor();
            skinStateData.skinItemsSelected.rgbaColor.r = 255;
            skinStateData.skinItemsSelected.rgbaColor.g = 255;
            skinStateData.skinItemsSelected.rgbaColor.b = 255;
            skinStateData.skinItemsSelected.rgbaColor.a = 255;

            PlayerInfo.Instance.SetSkinsStates(skinStateData);
        }
    }
}
