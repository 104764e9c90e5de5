namespace YoutubeLight
{
	/// <summary>
	/// It's a enum to show the data type
	/// </summary>
	public enum AdaptiveType
	{
		/// <summary>
		///The data type is not set
		/// </summary>
		None,
		/// <summary>
		///The data type is audio
		/// </summary>
		Audio,
		/// <summary>
		///The dat type is video
		/// </summary>
		Video,
	}
}
