/*
 * Shows a money amount with the icon configured for its currency type. An unknown type logs an
 * error and keeps whatever icon was shown before.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELLEDEX
{
	public class UIPrice : MonoBehaviour
	{
		// 数量
		public TextMeshProUGUI m_price;
		public Image   m_icon;

		public void SetData(Money money)
		{
			m_price.text = money.m_value.ToString();
			ConfAssetMoney confAssetMoney = GameManager.Instance.GetConfAssetMoney(money.m_type);
			if (confAssetMoney != null)
			{
				m_icon.sprite = confAssetMoney.m_icon;
			}
			else
	        {
				Debug.LogError($"货币类型没找到 {money.m_type}");
	        }
		}
	}
}
