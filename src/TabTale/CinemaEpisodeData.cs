/*
 * Holds one cinema episode's fields as a plain record that Clone can copy and ToString can print.
 */
using System;

namespace TabTale
{
	public class CinemaEpisodeData : ICloneable 
	{
		public string id;
		public string name;
		public string index;
		public string videoId;
		public string previewImage;
		public string thumbnail;
		public bool coomingSoon;
		public DateTime lastDateAsNewVideo;

		public CinemaEpisodeData ()
		{
		}


		#region ICloneable implementation

		
		public object Clone ()
		{
			// Each of the eight fields is copied; strings are immutable and DateTime is a value
			// type, so the copy and the source never share mutable state.
			return new CinemaEpisodeData()
			{
				id = this.id,
				name = this.name,
				index = this.index,
				videoId = this.videoId,
				previewImage = this.previewImage,
				thumbnail = this.thumbnail,
				coomingSoon = this.coomingSoon,
				lastDateAsNewVideo = this.lastDateAsNewVideo
			};
		}

		#endregion

		/// <summary>
		/// Only id and name appear in the text.
		/// </summary>
		public override string ToString() {
			return string.Format("[CinemaEpisodeData: Id={0}, Name={1}]", id, name);
		}
	}
}
