/*
 * Turns a rider's stored SetProfile into visible body parts. Each list holds alternative pieces,
 * and SetCase activates the one at the chosen index and deactivates the rest. Init must run first,
 * because it stores the rider whose riderDataEntity.setProfile every profile-based call reads, and
 * it takes the Pike from the weapon index. Additions are hidden and then switched on by fixed
 * index combinations, and colour entries toggle a head and hand pair together.
 */
using System.Collections.Generic;
using UnityEngine;
public class Equipment : MonoBehaviour
{
    public List<Transform> pikesList;
    public List<Transform> garmentsList;
    public List<Transform> tattosList;
    public List<Transform> additionsList;
    public List<ColourSprites> coloursList;


    public Rider rider;
    public Pike pike;

    public enum NameSetProfile
    {
        NONE,
        PYGMY,
        INDIAN,
        DARK_LORD,
        ELF,
        KNIGHT,
        VIKING,
        ANGEL,
        SAMURAI,
        RAGNAROK,
        ALL,
    }
    /// <summary>
    /// Serializable so Unity can store it in inspector fields; the index fields pick entries in the
    /// matching lists here, and color is passed to the rider's head.
    /// </summary>
    [System.Serializable]
    public struct SetProfile
    {
        public NameSetProfile nameSetProfile;
        public int weaponIndex;
        public int garmentIndex;
        public int tattoIndex;
        public int colourIndex;
        public Color color;
    }
    public void Init(Rider rider)
    {
        this.rider = rider;
        // The weapon index is used here without a range check, so it must fall inside pikesList or
        // the indexer throws.
        Transform pikeTransform = pikesList[rider.riderDataEntity.setProfile.weaponIndex];
        this.pike = pikeTransform.GetComponent<Pike>();
        SetCases();
    }


    public void SetCases()
    {
        SetCase(rider.riderDataEntity.setProfile.weaponIndex, pikesList);
        SetCase(rider.riderDataEntity.setProfile.garmentIndex, garmentsList);
        SetCase(rider.riderDataEntity.setProfile.tattoIndex, tattosList);
        SetCaseAddition();

        SetCase(rider.riderDataEntity.setProfile.colourIndex, coloursList);
        rider.Head.SetColor(rider.riderDataEntity.setProfile.color);
    }
    public void SetPike(int index)
    {
        SetCase(index, pikesList);
    }
    public void SetGarment(int index)
    {
        SetCase(index, garmentsList);
    }
    public void SetTattos(int index)
    {
        SetCase(index, tattosList);
    }


    /// <summary>
    /// An index outside the list, for example -1, activates nothing and hides every head and hand
    /// pair, so it acts as "none".
    /// </summary>
    public void SetCase(int index, List<ColourSprites> list)
    {
        Transform head;
        Transform hand;
        if (index < list.Count && index >= 0) // when the index in riderDataEntity is below the count of the list.
        {
            ColourSprites colourSprites = list[index];
            head = colourSprites.head;
            hand = colourSprites.hand;
            head.gameObject.SetActive(true);
            hand.gameObject.SetActive(true);
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (index != i)
            {
                ColourSprites colourSprites = list[i];
                head = colourSprites.head;
                hand = colourSprites.hand;
                head.gameObject.SetActive(false);
                hand.gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// With index 2 in a list of four, element 2 is activated and elements 0, 1 and 3 are
    /// deactivated.
    /// </summary>
    public void SetCase(int index, List<Transform> list)
    {
        Transform t;
        if (index < list.Count && index >= 0) // when the index in riderDataEntity is below the count of the list.
        {
            t = list[index];
            t.gameObject.SetActive(true);
        }
        for (int i = 0; i < list.Count; i++)
        {
            t = list[i];
            if (index != i)
            {
                t.gameObject.SetActive(false);
            }
        }

    }
    public void SetCaseAddition()
    {
        SetCaseAddition(rider.riderDataEntity.setProfile);
    }

    /// <summary>
    /// The same rules for a look that no rider wears (the skins screen's preview).
    /// </summary>
    public void SetCaseAddition(SetProfile setProfile)
    {
        // Everything is hidden first, so only the conditions below decide what shows, and several
        // can be on at once, for example tattoo 0 together with garment 7.
        for (int i = 0; i < additionsList.Count; i++)
        {
            Transform t0 = additionsList[i];
            t0.gameObject.SetActive(false);
        }





        // additionsList must hold at least four entries for these checks; weapon 6, garment 2 and
        // tattoo 2 shows entry 0 and nothing else, since neither single-index rule matches.
        if (setProfile.weaponIndex == 6 && setProfile.garmentIndex == 2 && setProfile.tattoIndex == 2)
        {
            Transform t = additionsList[0];
            t.gameObject.SetActive(true);

        }
        if (setProfile.weaponIndex == 12 && setProfile.garmentIndex == 8 && setProfile.tattoIndex == 8)
        {
            Transform t = additionsList[1];
            t.gameObject.SetActive(true);

        }
        // Tattoo index 0 and garment index 7 each show an addition on their own, whatever the
        // other indices are.
        if (setProfile.tattoIndex == 0)
        {
            Transform t = additionsList[2];
            t.gameObject.SetActive(true);
        }
        if (setProfile.garmentIndex == 7)
        {
            Transform t = additionsList[3];
            t.gameObject.SetActive(true);
        }

    }


}
