/*
 * Holds the music, sound, notification and theme settings and converts them to and from a
 * string-keyed map.
 */
using WordCross.Entity;
using Newtonsoft.Json;
using System.Collections.Generic;
using Toybox.Commons;

namespace WordCross.Entity
{
	[System.Serializable]
	public class SettingEntity : IEntity
	{
		public SettingEntity ()
		{

		}

		[JsonProperty]
		public bool Music { get; internal set; }

		[JsonProperty]
		public bool Sound { get; internal set; }

		[JsonProperty]
		public bool Notification { get; internal set; }

		/// <summary>
		/// 背景色
		/// </summary>
		[JsonProperty]
		public int Theme { get; internal set; }

		/// <summary>
		/// These are the same defaults that ValueOfFirebase falls back to for missing keys, so an
		/// empty map yields the same settings as this.
		/// </summary>
		public static SettingEntity ValueOfDefault()
		{
			return new SettingEntity {
				Music = true,
				Sound = true,
				Notification = true,
				Theme = 0,
			};
		}

		public Module GetModule()
		{
			return Module.SETTING;
		}

		public static SettingEntity ValueOfFirebase(Dictionary<string, object> map)
		{
			return new SettingEntity {
				Music = MapUtil.GetBool(map, "enable_music", true),
				Sound = MapUtil.GetBool(map, "enable_sound", true),
				Notification = MapUtil.GetBool(map, "enable_notification", true),
				Theme = MapUtil.GetInt(map, "theme", 0)
			};
		}

		/// <summary>
		/// Writes the same four keys that ValueOfFirebase reads, so a map made here reads back to
		/// equal settings.
		/// </summary>
		public Dictionary<string, object> ToMap()
		{
			var map = new Dictionary<string, object> ();
			map.Add ("enable_music", Music);
			map.Add ("enable_sound", Sound);
			map.Add ("enable_notification", Notification);
			map.Add ("theme", Theme);

			return map;
		}
	}
}
