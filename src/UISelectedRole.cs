/*
 * Shows the currently selected character's icon, reading the selection again each time the object
 * is enabled.
 */
using ELLEDEX;
using UnityEngine;
using UnityEngine.UI;

public class UISelectedRole : MonoBehaviour
{
    private Image m_image;

    private void Awake()
    {
        m_image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        ConfAssetCharacter selectedCharacter = GameManager.Instance.GetSelectedCharacter();
        m_image.sprite = selectedCharacter.m_icon;
    }
}
