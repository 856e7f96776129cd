namespace DallaVo
{
	/// <summary>
	/// A plain C# singleton (not a MonoBehaviour): the one T is made on first use through T's private
	/// constructor, so T cannot be made with 'new' elsewhere.
	/// </summary>
	public class SingletonBase<T> where T : class
	{
		private static T m_instance;

		public static T Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = (T)System.Activator.CreateInstance(typeof(T), true);
				}
				return m_instance;
			}
		}
	}
}
