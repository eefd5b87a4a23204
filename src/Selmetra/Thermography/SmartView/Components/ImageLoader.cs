using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Loads an IsiImage from a picture file or from an Image. Images loaded from a file are kept
	/// in a cache by file name until they are unloaded, so each file is read once.
	/// </summary>
	public static class ImageLoader
	{
		/// <summary>
		/// The loaded images by file name; the name is compared without regard to case.
		/// </summary>
		public class ImageCache
		{
			private readonly Dictionary<string, IsiImage> images = new Dictionary<string, IsiImage>(StringComparer.OrdinalIgnoreCase);

			/// <summary>
			/// Returns the image loaded from the file, or null when it is not loaded.
			/// </summary>
			public object Peek(string fileName)
			{
				IsiImage image = null;
				if (!String.IsNullOrEmpty(fileName))
				{
					lock (images)
					{
						images.TryGetValue(fileName, out image);
					}
				}
				return image;
			}

			internal void Add(string fileName, IsiImage image)
			{
				lock (images)
				{
					images[fileName] = image;
				}
			}

			/// <summary>
			/// Removes the entry of a file name or of a loaded image; anything else is ignored.
			/// </summary>
			internal void Remove(object imageRef)
			{
				lock (images)
				{
					string fileName = imageRef as string;
					if (fileName != null)
					{
						images.Remove(fileName);
					}
					else
					{
						foreach (KeyValuePair<string, IsiImage> entry in images)
						{
							if (object.ReferenceEquals(entry.Value, imageRef))
							{
								images.Remove(entry.Key);
								break;
							}
						}
					}
				}
			}
		}

		private static readonly ImageCache cache = new ImageCache();

		public static ImageCache Cache
		{
			get { return cache; }
		}

		/// <summary>
		/// Loads from a file name (string) or from an Image. The image of a file is taken from the
		/// cache when it is there; an Image is copied, so disposing the result leaves it alone.
		/// A file that is no picture, such as the camera's own IS1, IS2 or IS3 formats, throws
		/// NotSupportedException, as does any other kind of reference.
		/// </summary>
		public static IsiImage LoadImage(object imageRef, IDebuggingLogger log, bool showProgressBar)
		{
			string fileName = imageRef as string;
			Image image = imageRef as Image;
			IsiImage isiImage = null;
			if (fileName != null)
			{
				isiImage = (IsiImage)cache.Peek(fileName);
				if (isiImage == null)
				{
					isiImage = new IsiImage();
					isiImage.MainImage = ReadPicture(fileName);
					isiImage.ImageType = ImageTypes.PJPEG;
					cache.Add(fileName, isiImage);
				}
			}
			else if (image != null)
			{
				isiImage = new IsiImage();
				isiImage.MainImage = new Bitmap(image);
			}
			else
			{
				throw new NotSupportedException(String.Format("Cannot load an image from {0}.", imageRef));
			}
			return isiImage;
		}

		/// <summary>
		/// Takes a file name, or an image returned by LoadImage, out of the cache. The image
		/// itself is not disposed.
		/// </summary>
		public static void UnloadImage(object imageRef)
		{
			if (imageRef != null)
			{
				cache.Remove(imageRef);
			}
		}

		/// <summary>
		/// Builds an OpenFileDialog filter with one entry for every file type in the flags, then
		/// one for all files. IS3 files are left out when IR reference images are being added,
		/// since an IS3 file cannot be one.
		/// </summary>
		public static string GetFileFilters(ImageTypes types, bool addingIRReferenceImages)
		{
			StringBuilder filter = new StringBuilder();
			if ((types & ImageTypes.IS1) != 0)
			{
				AddFilter(filter, "IS1 (*.IS1)|*.IS1");
			}
			if ((types & ImageTypes.IS2) != 0)
			{
				AddFilter(filter, "IS2 (*.IS2)|*.IS2");
			}
			if ((types & ImageTypes.IS3) != 0 && !addingIRReferenceImages)
			{
				AddFilter(filter, "IS3 (*.IS3)|*.IS3");
			}
			if ((types & ImageTypes.PJPEG) != 0)
			{
				AddFilter(filter, "JPEG (*.JPG;*.JPEG)|*.JPG;*.JPEG");
			}
			AddFilter(filter, LanguageLookup.GetString("FILESPEC_DESCRIPTION_ALL_FILES") + "|" + LanguageLookup.GetString("FILESPEC_FILTERSPEC_ALL_FILES"));
			return filter.ToString();
		}

		private static void AddFilter(StringBuilder filter, string descriptionAndPattern)
		{
			if (filter.Length > 0)
			{
				filter.Append('|');
			}
			filter.Append(descriptionAndPattern);
		}

		/// <summary>
		/// The reference image controls hand on file names in upper case, as a file system that
		/// ignores case finds them; where the file system does not, each part of the path is
		/// matched without regard to case. A name that matches nothing is returned as it is.
		/// </summary>
		private static string FindFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				return fileName;
			}
			string fullName = Path.GetFullPath(fileName);
			string path = Path.GetPathRoot(fullName);
			foreach (string part in fullName.Substring(path.Length).Split(Path.DirectorySeparatorChar))
			{
				string match = null;
				if (Directory.Exists(path))
				{
					foreach (string entry in Directory.GetFileSystemEntries(path))
					{
						if (String.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
						{
							match = entry;
							break;
						}
					}
				}
				if (match == null)
				{
					return fileName;
				}
				path = match;
			}
			return path;
		}

		/// <summary>
		/// Reads the whole picture into memory, so the file is not kept open.
		/// </summary>
		private static Bitmap ReadPicture(string fileName)
		{
			using (FileStream stream = File.OpenRead(FindFile(fileName)))
			{
				try
				{
					using (Image picture = Image.FromStream(stream))
					{
						return new Bitmap(picture);
					}
				}
				catch (ArgumentException e)
				{
					throw new NotSupportedException(String.Format("{0} is not a picture file that can be read here.", fileName), e);
				}
			}
		}
	}
}
