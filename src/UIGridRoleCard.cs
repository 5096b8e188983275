/*
 * A role card that shows a character's icon, name and description and, when clicked, opens the
 * role init panel for that character.
 */
using ELLEDEX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGridRoleCard : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Button _button;
    [SerializeField] private TextMeshProUGUI _name;
    [SerializeField] private TextMeshProUGUI _desc;
    [SerializeField] private ConfAssetCharacter _conf;

    [SerializeField] private PanelRoleInit _panelRoleInit;

    private void Awake()
    {
        _button.onClick.AddListener(OnClick);
    }

    private void OnEnable()
    {
        // Reapplies the serialized _conf each time the card is shown; SetData ignores a null conf,
        // so the card keeps what it showed before.
        SetData(_conf);
    }

    public void SetData(ConfAssetCharacter conf)
    {
        if (conf == null)
        {
            return;
        }

        _conf = conf;
        _icon.sprite = conf.m_icon;


        _name.text = conf.Name;
        _desc.text = conf.Desc;
    }

    private void OnClick()
    {
        Debug.Log("选择角色:" + _conf.Name);
        _panelRoleInit.Open(_conf);
    }
}
