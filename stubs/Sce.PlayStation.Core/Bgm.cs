// Stand-in for the platform SDK's background-music classes (Sce.PlayStation.Core.Audio), which no
// package registry serves. Only what the game calls: Bgm(path), CreatePlayer(), and BgmPlayer's
// Loop, Volume, Play() and Dispose(). NLayer decodes the MP3 and MonoGame's
// DynamicSoundEffectInstance plays the samples.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using NLayer;

namespace Sce.PlayStation.Core.Audio
{
	/// <summary>
	/// A music file under the program's folder, named with either path separator.
	/// </summary>
	public class Bgm
	{
		internal readonly string path;

		public Bgm(string fileName)
		{
			path = Path.Combine(AppContext.BaseDirectory, fileName.Replace('\\', '/'));
			if (!File.Exists(path))
				throw new FileNotFoundException("Music file not found", path);
		}

		public BgmPlayer CreatePlayer()
		{
			return new BgmPlayer(this);
		}
	}

	/// <summary>
	/// Streams the decoded file in short buffers; with Loop set it starts again at the end.
	/// </summary>
	public class BgmPlayer : IDisposable
	{
		private readonly MpegFile mpeg;
		private readonly DynamicSoundEffectInstance instance;
		private readonly byte[] buffer;

		public bool Loop { get; set; }

		public float Volume
		{
			set { instance.Volume = value; }
		}

		internal BgmPlayer(Bgm bgm)
		{
			mpeg = new MpegFile(bgm.path);
			instance = new DynamicSoundEffectInstance(mpeg.SampleRate, mpeg.Channels == 2 ? AudioChannels.Stereo : AudioChannels.Mono);
			// A tenth of a second of 16-bit samples a buffer.
			buffer = new byte[mpeg.SampleRate / 10 * mpeg.Channels * 2];
			instance.BufferNeeded += (sender, e) => SubmitNext();
			// The music's volume is its own, as the platform's is: MonoGame leaves XACT sounds out of
			// SoundEffect.MasterVolume, which the game turns down for its sound effects alone.
			typeof(SoundEffectInstance).GetField("_isXAct", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(instance, true);
		}

		public void Play()
		{
			SubmitNext();
			SubmitNext();
			instance.Play();
		}

		private void SubmitNext()
		{
			int read = mpeg.ReadSamplesInt16(buffer, 0, buffer.Length);
			if (read == 0 && Loop)
			{
				mpeg.Time = TimeSpan.Zero;
				read = mpeg.ReadSamplesInt16(buffer, 0, buffer.Length);
			}
			if (read > 0)
				instance.SubmitBuffer(buffer, 0, read - read % (2 * mpeg.Channels));
		}

		public void Dispose()
		{
			instance.Stop();
			instance.Dispose();
			mpeg.Dispose();
		}
	}
}
