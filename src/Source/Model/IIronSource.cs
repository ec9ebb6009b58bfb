namespace BrassInternals {
	/// <summary>
	/// A building that iron can be taken from (an iron works or a port).
	/// </summary>
	public interface IIronSource {
		bool HasIron { get; }
		int AvailableIron { get; }
		int IronPrice(int amount);
	}

	/// <summary>
	/// Takes one iron from an iron source; only the rules call it.
	/// </summary>
	public interface IIronSourceInternal {
		void BurnIron();
	}
}
