/*
 * Holds the player's settings (quests, announcements, delivery, sounds, music and an integer
 * push-notification prompt value) and stores them as serialized text at a fixed path. If no file
 * exists, Load first writes one with defaults and then reads it back, so it always deserializes
 * from disk. Every SetX method except SetPushNotificationPrompt saves right after changing its
 * field. SetSounds and SetMusic also switch the audio manager to match.
 */
using System.IO;
using UnityEngine;

namespace Sugar
{
    public class Config : IConfig
    {
		private static readonly string configPath = Common.PathUtility.GetConfigPath();

		private bool quests;
		private bool announcements;
		private bool delivery;
		private bool sounds;
		private bool music;
		private int pushNotificationPrompt;

		public bool Quests 
		{ 
			get 
			{
				return this.quests;
			}
			private set 
			{
				this.quests = value;
			}
		}

		public bool Announcements
		{ 
			get 
			{
				return this.announcements;
			}
			private set 
			{
				this.announcements = value;
			}
		}

		public bool Delivery 
		{ 
			get 
			{
				return this.delivery;
			}
			private set 
			{
				this.delivery = value;
			}
		}

		public bool Sounds
		{ 
			get 
			{
				return this.sounds;
			}
			private set 
			{
				this.sounds = value;
			}
		}

		public bool Music 
		{ 
			get 
			{
				return this.music;
			}
			private set 
			{
				this.music = value;
			}
		}

		public int PushNotificationPrompt 
		{ 
			get 
			{
				return this.pushNotificationPrompt;
			}
			private set 
			{
				this.pushNotificationPrompt = value;
			}
		}

		/// <summary>
		/// A new instance starts with sounds and music on and every other setting false or zero.
		/// </summary>
		public Config() 
		{
			this.sounds = true;
			this.music = true;
		}

		public static IConfig Load() 
		{
			if (!File.Exists(Config.configPath))
			{
				Config.ResetConfig();
			}

			string serialized = File.ReadAllText(Config.configPath);
			var config = Sugar.Common.Utility.Deserialize<Config>(serialized);

			return config;
		}

		public static void ResetConfig()
		{
			Config config = new Config ();
			// On Android the defaults also turn on quests, announcements and delivery and set the
			// prompt value to 2. Other platforms keep the constructor defaults.
			if (UnityEngine.Application.platform == RuntimePlatform.Android) {
				config.quests = true;
				config.announcements = true;
				config.delivery = true;
				config.pushNotificationPrompt = 2;
			}
			Config.Save(config);
		}

		public void Save()
		{
			Config.Save(this);
		}

		private static void Save(Config config)
		{
			// File.CreateText truncates any existing file, so each save rewrites the whole config.
			using (TextWriter sw = File.CreateText(Config.configPath))
			{
				string serialized = Sugar.Common.Utility.Serialize(config);
				sw.Write(serialized);
			}
		}

		public void SetQuests(bool on)
		{
			this.quests = on;
			this.Save();
		}

		public void SetAnnouncements(bool on)
		{
			this.announcements = on;
			this.Save();
		}

		public void SetDelivery(bool on)
		{
			this.delivery = on;
			this.Save();
		}

		public void SetSounds(bool on)
		{
			this.sounds = on;
			this.Save();

			if (on)
			{
				Application.SystemServices.AudioManager.SoundsOn();
			}
			else
			{
				Application.SystemServices.AudioManager.SoundsOff();
			}
		}

		public void SetMusic(bool on)
		{
			this.music = on;
			this.Save();

			if (on)
			{
				Application.SystemServices.AudioManager.MusicOn();
			}
			else
			{
				Application.SystemServices.AudioManager.MusicOff();
			}
		}

		public void SetPushNotificationPrompt(int p)
		{
			// Changes only the in-memory value; it reaches disk at the next Save, including the
			// save done by any other setter.
			this.pushNotificationPrompt = p;
		}
    }
}
