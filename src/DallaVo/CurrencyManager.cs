using UnityEngine;

namespace DallaVo
{
	/// <summary>
	/// The player's coin balance, kept in PlayerPrefs.
	/// </summary>
	public static class CurrencyManager
	{
		private const string m_coinsKey = "CurrencyManager_Coins";

		public static int GetCurrency()
		{
			return PlayerPrefs.GetInt(m_coinsKey);
		}

		public static void AddCurrency(int _amount)
		{
			PlayerPrefs.SetInt(m_coinsKey, GetCurrency() + _amount);
		}

		public static void RemoveCurrency(int _amount)
		{
			PlayerPrefs.SetInt(m_coinsKey, GetCurrency() - _amount);
		}

		// True when the balance covers the amount.
		public static bool CanSpendCurrency(int _amount)
		{
			return GetCurrency() >= _amount;
		}
	}
}
