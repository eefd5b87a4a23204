/*
 * Describes one file upload: caller-set options such as allowed extensions, images only, directory
 * creation, overwrite and a size limit, next to the target file name and read-only results. The
 * static constructor runs crElneLor.Startup() before the first upload.
 */
#region Using_Directives
using System.Web;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET Upload
  /// </summary>
  public class Upload {

    private HttpPostedFile PostedFileToParse;
    private string fileName;
    private string fileExtension;
    private int fileSize;
    private string destinationPath;
    private string destinationFileName;
    private bool imagesOnly;
    private bool autoCreateDirectory;
    private bool overwriteFile;
    private int maxSize;
    private string fileContentType;
    private string allowedExtensions;

    public string FileName {
      get { return fileName; }
      set { fileName = value; }
    }
    public string FileExtension {
      get { return fileExtension; }
      set { fileExtension = value; }
    }
    /// <summary>
    /// FileSize, DestinationPath and FileContentType have no setter, and nothing here assigns their
    /// fields, so on a new instance they read 0 or null.
    /// </summary>
    public int FileSize {
      get { return fileSize; }
    }

    public string AllowedExtensions {
      get { return allowedExtensions; }
      set { allowedExtensions = value; }
    }

    public bool ImagesOnly {
      get { return imagesOnly; }
      set { imagesOnly = value; }
    }

    public bool AutoCreateDirectory {
      get { return autoCreateDirectory; }
      set { autoCreateDirectory = value; }
    }

    public string DestinationPath {
      get { return destinationPath; }
    }
    public string DestinationFileName {
      get { return destinationFileName; }
      set { destinationFileName = value; }
    }
    public bool OverwriteFile {
      get { return overwriteFile; }
      set { overwriteFile = value; }
    }
    /// <summary>
    /// The setter stores any int exactly as given.
    /// </summary>
    public int MaxSize {
      get { return maxSize; }
      set { maxSize = value; }
    }

    public string FileContentType {
      get { return this.fileContentType; }
    }

    /// <summary>
    /// Runs crElneLor.Startup() before any upload.
    /// </summary>
    static Upload() {
      crElneLor.Startup();
    }

  }
}
