namespace BrassInternals {
	/// <summary>
	/// A building that coal can be taken from (a coal mine or a port).
	/// </summary>
	public interface ICoalSource {
		bool HasCoal { get; }
		int AvailableCoal { get; }
		int CoalPrice(int amount);
	}

	/// <summary>
	/// Takes one coal from a coal source; only the rules call it.
	/// </summary>
	public interface ICoalSourceInternal {
		void BurnCoal();
	}
}
