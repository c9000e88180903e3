using System.Collections.Generic;
using STM.Data;
using STM.Objects;

namespace ChatExample
{
	/// <summary>
	/// The host's user: keeps its state, its name among it, in a state list.
	/// </summary>
	public class User : IUser, IStateListOwner, IStateList
	{
		private readonly Dictionary<string, object> m_state = new Dictionary<string, object>();

		public User(string name)
		{
			m_state[Strings.D1014] = name;
		}

		public IStateList StateListInterface
		{
			get { return this; }
		}

		public object GetProperty(string key)
		{
			object value;
			m_state.TryGetValue(key, out value);
			return value;
		}
	}
}
