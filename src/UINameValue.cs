using TMPro;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// A row with a fixed name and a value text. Open shows the row with the value, Close hides it.
    /// </summary>
    public class UINameValue : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _textValue;

        public void Open(string value)
        {
            _textValue.text = value;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
