/*
 * Video and audio format enums, each ending with an Unknown member.
 */
namespace YoutubeLight
{
	public enum VideoType
	{
		Mobile,
		Flash,
		Mp4,
		WebM,
		Unknown
	}

	public enum AudioType
	{
		Aac,
		Mp3,
		Vorbis,
		Unknown
	}
}
