using CityBuilderCore;
using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// 计算得分
	/// </summary>
	public class TDScoresCalculator : DefaultScoresCalculator
	{
	}
}
