namespace Seltalio.data
{
	/// <summary>
	/// A data asset that the balance-sheet import writes back after changing it.
	/// </summary>
	public interface ISavable
	{
	}
}
