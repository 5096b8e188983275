using CityBuilderCore;
using TMPro;
using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// Shows one currency. While a build tool is active it appends the cost of the tool's first
	/// cost entry in red, when that entry is paid in this currency.
	/// </summary>
	public class UIMoneyListener : MonoBehaviour
	{
		public MoneyType m_type;
		public TMP_Text m_value;

		private BaseTool    _tool;
		private CityBuilderCore.Item _item;

	    private void Awake()
	    {
			// Only currencies that map to a building item get the building-tool and home-load
			// hooks; the others just show the balance.
			_item = GameManager.Instance.m_confAssetBuilding.GetItemByMoney(m_type);
			if(_item == null)
	        {
				Debug.Log($"没有找到对应的建筑货币{m_type.ToString()}");
	        }
		}

	    private void OnEnable()
		{
			GameEvent.OnMoneyChanged += OnMoneyChanged;
			GameEvent.OnMoneyChangedUI += OnMoneyChanged;
			long money = GameManager.Instance.MoneyManager.GetMoney(m_type);
			m_value.text = money.ToString();
			if(_item != null)
	        {
				GameEvent.OnHomeLoadComplete += OnHomeLoadComplete;
				GameEvent.OnBuildingToolEnable += OnBuildingToolEnable;
				GameEvent.OnBuildingToolDisable += OnBuildingToolDisable;
			}

			// 加载数据完成
			GameEvent.OnPlayerDataLoaded += OnPlayerDataLoaded;
		}

	    private void OnDisable()
		{
			GameEvent.OnMoneyChanged -= OnMoneyChanged;
			GameEvent.OnMoneyChangedUI -= OnMoneyChanged;
			if (_item != null)
			{
				GameEvent.OnHomeLoadComplete -= OnHomeLoadComplete;
				GameEvent.OnBuildingToolEnable -= OnBuildingToolEnable;
				GameEvent.OnBuildingToolDisable -= OnBuildingToolDisable;
			}

			// 加载数据完成
			GameEvent.OnPlayerDataLoaded -= OnPlayerDataLoaded;
		}

		private void OnPlayerDataLoaded()
		{
			long money = GameManager.Instance.MoneyManager.GetMoney(m_type);
			m_value.text = money.ToString();
		}

		private void OnBuildingToolDisable(BaseTool tool)
		{
			_tool = null;
			m_value.text = GameManager.Instance.MoneyManager.GetMoney(m_type).ToString();
		}

		private void OnHomeLoadComplete(bool success)
	    {
			// 刷新上限
			m_value.text = _item.GetGlobalQuantity().ToString();
	    }

		private void OnBuildingToolEnable(BaseTool tool)
		{
			_tool = tool;

			// Only the first cost entry is shown, and only on its own currency; other entries are
			// ignored. A price of zero leaves plain text.
			int price = 0;
			if(tool is RoadBuilder)
	        {
				RoadBuilder builder = tool as RoadBuilder;
				if(builder.Road.Cost.Length > 0 && builder.Road.Cost[0].Item == _item)
	            {
					price = builder.Road.Cost[0].Quantity;
				}
			}else if(tool is BuildingBuilder)
	        {
				BuildingBuilder builder = tool as BuildingBuilder;
				if(builder.BuildingInfo.Cost.Length > 0 && builder.BuildingInfo.Cost[0].Item == _item)
	            {
					price = builder.BuildingInfo.Cost[0].Quantity;
				}
			}


			if(price == 0)
	        {
				m_value.text = GameManager.Instance.MoneyManager.GetMoney(m_type).ToString();
			}
	        else
	        {
				// Example: a balance of 120 and a cost of 30 shows "120" followed by a red "-30".
				m_value.text = $"{GameManager.Instance.MoneyManager.GetMoney(m_type).ToString()}<color=red>{(-price)}</color>";

			}

		}

		private void OnMoneyChanged(Money money, long value)
		{
			// Both money events share this handler and filter by currency type.
			if (m_type == money.m_type)
			{
				m_value.text = money.m_value.ToString();
			}
		}

	}
}
