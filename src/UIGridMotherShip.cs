/*
 * A single ship slot that shows a mothership icon. A stored conf marks the slot as occupied, and
 * clearing it, either with null data or a matching removal, hides the icon.
 */
using ELLEDEX;
using UnityEngine;
using UnityEngine.UI;

public class UIGridMotherShip : MonoBehaviour
{
    [SerializeField] private Image m_icon;

    private ConfAssetItemMotherShip mConfAssetItemMotherShip;

    public bool HasData()
    {
        return mConfAssetItemMotherShip != null;
    }

    public void SetData(ConfAssetItemMotherShip confAssetItemMotherShip)
    {
        mConfAssetItemMotherShip = confAssetItemMotherShip;
        if (confAssetItemMotherShip == null)
        {
            m_icon.gameObject.SetActive(false);
            return;
        }

        // 显示
        m_icon.sprite = confAssetItemMotherShip.m_icon;
        m_icon.gameObject.SetActive(true);
    }


    public void OnRemove(ConfAssetItemMotherShip confAssetItemMotherShip)
    {
        // Only a slot holding this same conf clears; if the same conf fills two slots, one removal
        // event clears both.
        if (mConfAssetItemMotherShip == confAssetItemMotherShip)
        {
            mConfAssetItemMotherShip = null;
            m_icon.gameObject.SetActive(false);
        }
    }
}
