using System;

// ReSharper disable once CheckNamespace
namespace Mirelor.KidsWishlist.Core
{
	/// <summary>
	///     Defines an audio service.
	/// </summary>
	public interface IAudioService
	{
		/// <summary>
		///     Creates an audio player.
		/// </summary>
		/// <param name="path">The file system path to the audio file.</param>
		/// <returns>The created audio player.</returns>
		IAudioPlayer Create(string path);
	}

	/// <summary>
	///     Defines an audio player instance.
	/// </summary>
	/// <remarks>
	///     This class needs to be IDisposable so as to ensure that platform specific resources used to play the audio
	///     clip are destroyed.
	/// </remarks>
	public interface IAudioPlayer : IDisposable
	{
		/// <summary>
		///     Gets or sets a flag indicating whether the track should repeatedly loop or stop upon reaching the end.
		/// </summary>
		bool Loop { get; set; }

		/// <summary>
		///     Gets the logarithmic volume of the sound, mono, from 0 to 1.
		/// </summary>
		float Volume { get; set; }

		/// <summary>
		///     Gets a flag indicating if this track is currently playing.
		/// </summary>
		bool IsPlaying { get; }

		/// <summary>
		///     Starts or resumes playback.
		/// </summary>
		void Play();

		/// <summary>
		///     Stop playback.
		/// </summary>
		void Stop();

		/// <summary>
		///     Pauses playback.
		/// </summary>
		void Pause();
	}
}
