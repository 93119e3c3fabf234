using System.Collections.Generic;

namespace Shared.Other
{
    /// <summary>
    /// A song the web server can send by its ID.
    /// </summary>
    public class MusicInfo
    {
        public static List<MusicInfo> MusicInfoList = new List<MusicInfo>();

        public string ID { get; set; }

        /// <summary>
        /// The path of the song's file.
        /// </summary>
        public string Data { get; set; }
    }
}
