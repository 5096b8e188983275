using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// An attribute weapon the player holds: the copy of its prefab, with its config.
    /// </summary>
    public class AttributeWeaponHolder : MonoBehaviour
    {
        private ConfAssetAttributeWeapon m_conf;
        public ConfAssetAttributeWeapon Conf => m_conf;

        public void SetConf(ConfAssetAttributeWeapon conf)
        {
            m_conf = conf;
        }
    }
}
