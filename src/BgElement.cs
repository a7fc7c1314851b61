/*
 * Holds a background element's data entity and scales its object uniformly by that entity's power;
 * for example, power 2 doubles every axis.
 */
using UnityEngine;

public class BgElement : MonoBehaviour
{
    public BgElementDataEntity bgElementDataEntity;

    public void Init(BgElementDataEntity bgede)
    {
        bgElementDataEntity = bgede;
        SetSizeByDataEntity();
    }

    public void SetSizeByDataEntity()
    {
        transform.localScale = new Vector3(bgElementDataEntity.power, bgElementDataEntity.power, bgElementDataEntity.power);
    }
}
