namespace Syritia.ObjectStore {
	using System.Globalization;
	using System.IO;

	/// <summary>
	/// Provides methods for the mangement of images.
	/// </summary>
	/// <remarks>
	/// This interface allows to work with images without knowing the storage type within the repository.
	/// </remarks>
	public interface IImagePool {
		/// <summary>
		/// Gets the culture of this image pool.
		/// </summary>
		CultureInfo Culture { get; }

		/// <summary>
		/// Gets an array of all stored image identificators supported by this image pool.
		/// </summary>
		int[] Keys { get; }

		/// <summary>
		/// Appends an image to the image pool.
		/// </summary>
		/// <param name="name">The name of the image to create.</param>
		/// <param name="value">The object storing the image to create.</param>
		/// <returns>The unique identifier for this image.</returns>
		int AddImage(string name, object value);

		/// <summary>
		/// Appends a localized image with the specified identifier to the image pool.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to create.</param>
		/// <param name="culture">Specifies a <see cref="CultureInfo"/> object that specifies the format of corresponding culture.</param>
		/// <param name="name">The name of the image to create.</param>
		/// <param name="value">The object storing the image to create.</param>
		void AddImage(int imageId, CultureInfo culture, string name, object value);

		/// <summary>
		/// Gets the image specified by its identifier.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to retrieve.</param>
		/// <param name="thumbnail"><c>true</c> to read the thumbnail image; otherwise, <c>false</c> to ready the entire image.</param>
		/// <returns>The object storing the image value.</returns>
		object GetImage(int imageId, bool thumbnail);

		/// <summary>
		/// Gets the image specified by its identifier and changes the values depending on the real culture.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to retrieve.</param>
		/// <param name="language">Specifies a <see cref="CultureInfo"/> object that specifies the format of corresponding culture.</param>
		/// <param name="thumbnail"><c>true</c> to read the thumbnail image; otherwise, <c>false</c> to ready the entire image.</param>
		/// <returns>The object storing the image value.</returns>
		object GetImage(int imageId, CultureInfo language, bool thumbnail);

		/// <summary>
		/// Gets the identifier of the image specified by its name.
		/// </summary>
		/// <param name="name">The name of the image.</param>
		/// <returns>The unique identifier for this image.</returns>
		int GetImageId(string name);

		/// <summary>
		/// Gets the name of the image specified by its identifier.
		/// </summary>
		/// <param name="imageId">The unique identifier for this image.</param>
		/// <returns>The name of the image.</returns>
		string GetImageName(int imageId);

		/// <summary>
		/// Returns a localized string or <see cref="GetImageName(int)" /> if there is no culture information is available.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image</param>
		/// <param name="language">Specifies a <see cref="CultureInfo"/> object that specifies the format of corresponding culture.</param>
		/// <returns>A string that contains the localized image name.</returns>
		string GetImageName(int imageId, CultureInfo language);

		/// <summary>
		/// Deletes an image from the image pool.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to delete.</param>
		void RemoveImage(int imageId);

		/// <summary>
		/// Copies an image to another image pool. If the destination image pool already stores an image with the same identifier,
		/// the image will be overwritten.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to copy.</param>
		/// <param name="destination">The image pool to copy the image to.</param>
		/// <returns>The unique identifier for this image.</returns>
		int CopyImage(int imageId, IImagePool destination);

		/// <summary>
		/// Copies an image to a file. If the specified file already exists, it will be overwritten.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to copy.</param>
		/// <param name="language">Specifies a <see cref="CultureInfo"/> object that specifies the format of corresponding culture.</param>
		/// <param name="path">The name of the file to copy to.</param>
		/// <returns>The name of the file to copy to.</returns>
		string CopyTo(int imageId, CultureInfo language, string path);

		/// <summary>
		/// Returns a stream for reading the value of the specified image.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to open.</param>
		/// <returns>A new <see cref="Stream"/> object used to open an image for reading.</returns>
		Stream OpenRead(int imageId);

		/// <summary>
		/// Returns a stream for reading the value of the specified image and changes the values depending on the real culture.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to open.</param>
		/// <param name="language">Specifies a <see cref="CultureInfo"/> object that specifies the format of corresponding culture.</param>
		/// <returns>A new <see cref="Stream"/> object used to open an image for reading.</returns>
		Stream OpenRead(int imageId, CultureInfo language);

		/// <summary>
		/// Updates a value of an existing image.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to update.</param>
		/// <param name="value">A new value of the image.</param>
		void UpdateImage(int imageId, object value);

		/// <summary>
		/// Updates a localized value of an existing image.
		/// </summary>
		/// <param name="imageId">The unique identifier for the image to update.</param>
		/// <param name="culture">Specifies a <see cref="CultureInfo"/> object that specifies the format of corresponding culture.</param>
		/// <param name="value">A new value of the image.</param>
		void UpdateImage(int imageId, CultureInfo culture, object value);
	}
}
