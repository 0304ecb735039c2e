namespace com.mivenia.framework
{
	/// <summary>
	/// Supplies the images shown in the light box and the navigation between them.
	/// </summary>
	public interface IProvider
	{
		string Current { get; set; }

		bool SingleImage { get; }

		bool HasPreviousImage { get; }

		bool HasNextImage { get; }

		/// <summary>
		/// The flag picks the direction; HasPreviousImage and HasNextImage tell callers which way
		/// is available.
		/// </summary>
		void Navigate(bool previous);

		LightBox.SingleImageHandoverHandler SingleImageHandedOverHandler { get; }
	}
}
