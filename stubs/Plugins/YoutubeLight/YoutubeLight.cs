// Stand-in for YoutubeLight's RequestResolver and VideoInfo (compiled into the game, beside the enums it uses): answers for a video id without the network.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace YoutubeLight
{
	public class VideoInfo
	{
		public VideoType VideoType;
		public int Resolution;
		public bool RequiresDecryption;
		public string DownloadUrl;
	}

	public class RequestResolver : MonoBehaviour
	{
		public List<VideoInfo> videoInfos = new List<VideoInfo>();

		// The formats the service offers for any video (itag, container, height); the URLs are built from the id.
		static readonly (int itag, VideoType type, int resolution)[] s_Formats = { (18, VideoType.Mp4, 360), (22, VideoType.Mp4, 720), (43, VideoType.WebM, 360) };

		public IEnumerator GetDownloadUrls(Action callback, string videoId)
		{
			yield return null;
			videoInfos = new List<VideoInfo>();
			foreach (var f in s_Formats)
				videoInfos.Add(new VideoInfo { VideoType = f.type, Resolution = f.resolution, DownloadUrl = "https://www.youtube.com/videoplayback?v=" + Uri.EscapeDataString(videoId) + "&itag=" + f.itag });
			callback();
		}

		public IEnumerator DecryptDownloadUrl(Action<string> callback, VideoInfo info)
		{
			yield return null;
			callback(info.DownloadUrl);
		}
	}
}
