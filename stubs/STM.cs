// Stand-in for the maker's STM.Objects and STM.Data libraries (users and their state lists),
// which can't be had. Only the members that ChatControl calls; the host implements the
// interfaces.
namespace STM.Objects
{
	/// <summary>
	/// A user of the conference client.
	/// </summary>
	public interface IUser
	{
	}
}

namespace STM.Data
{
	/// <summary>
	/// A list of named values describing an object's state.
	/// </summary>
	public interface IStateList
	{
		object GetProperty(string key);
	}

	/// <summary>
	/// An object that keeps its state in a state list.
	/// </summary>
	public interface IStateListOwner
	{
		IStateList StateListInterface { get; }
	}

	/// <summary>
	/// The keys of the state lists. Each value is its own key name.
	/// </summary>
	public static class Strings
	{
		/// <summary>
		/// The key under which a user's name is kept.
		/// </summary>
		public const string D1014 = "D1014";
	}
}
