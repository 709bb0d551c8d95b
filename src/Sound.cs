using System;
using System.Media;

namespace AMT
{
	/// <summary>
	/// Plays .wav files.
	/// </summary>
	public class Sound
	{
		/// <summary>
		/// Plays the file and returns when it has finished.
		/// </summary>
		public static void Play(string file)
		{
			SoundPlayer player = new SoundPlayer(file);
			player.PlaySync();
			player.Dispose();
		}
	}
}
