/*
 * Checks whether a file can be saved to a chosen path and shows a localized warning when it
 * cannot. CheckForSaveIssues runs the cheap checks first, for a missing directory and then for an
 * existing read-only file, and only after those tries an actual write through testDiskForWrite.
 * That write test creates and deletes a temporary file in the target directory, and when the write
 * fails it uses isRemovable to choose between the two read-only results. ReportIfSaveError turns
 * the issue code into a message box, and shows nothing for None.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Selmetra.Thermography.IRAccess.Language;


namespace Selmetra.Thermography.SmartView.Components
{
    public static class FileUtilities
    {
        /// <summary>
        /// The values are powers of two, but the shown methods only ever return one of them at a
        /// time.
        /// </summary>
        public enum ImageSaveIssues
        {
            None = 0,
            ReadOnly = 1,
            ReadOnlyRemovableDevice = 2,
            PathDoesNotExist = 4,
            Unknown = 8
        }

        public static ImageSaveIssues CheckForSaveIssues(string fileName)
        {
            ImageSaveIssues result = ImageSaveIssues.None;

            // GetDirectoryName takes the folder part of the full file name, and that folder is
            // what gets the existence check and the write test.
            DirectoryInfo directoryInfo = new DirectoryInfo(System.IO.Path.GetDirectoryName(fileName));
            FileInfo fileInfo = new FileInfo(fileName);
            if (!directoryInfo.Exists)
            {
                // A missing directory wins over every other check, and no write is attempted.
                result = ImageSaveIssues.PathDoesNotExist;
            }
            
            else if (fileInfo.Exists && ((fileInfo.Attributes & FileAttributes.ReadOnly) != 0))
            {
                // A read-only attribute on an existing target file is reported without touching
                // the disk.
                result = ImageSaveIssues.ReadOnly;            
            }
            else
            {
                // The write test runs on the directory, not on the file, so an existing writable
                // file is not overwritten.
                result = testDiskForWrite(System.IO.Path.GetDirectoryName(fileName));
            }
            return result;
        }

        public static ImageSaveIssues testDiskForWrite(string filePath)
        {
            ImageSaveIssues result = ImageSaveIssues.None;
            Boolean isWriteable = true;
            // The path root, such as a drive letter with a backslash, is kept for the
            // removable-drive lookup when the write fails.
            string driveName = System.IO.Path.GetPathRoot(filePath);
          
           try
            {
               //Create a Temp File name.Bulit the same way as
               //Temp File name creates builts its TempFile name
                String tempFile = Path.GetTempFileName();
                // GetTempFileName creates an empty file in the system temp folder; it is deleted
                // at once, and only its unique name is reused in the target directory.
                File.Delete(tempFile);

                //Build Full path to the temp file name
                String tempFullPathName = filePath + "\\" + Path.GetFileName(tempFile);

                // FileMode.Create replaces a file that already has that name, and a failure here
                // or in the write leaves isWriteable false.
                FileStream fileStream = new FileStream(tempFullPathName, FileMode.Create);
                
                // Write temporary file
                byte[] info = new UTF8Encoding(true).GetBytes(tempFullPathName);
                fileStream.Write(info, 0, info.Length);
                                
                //Do Cleaning - Close and Delete Full Path file
                fileStream.Flush();
                fileStream.Close();
                // The probe file is deleted again, so a successful test leaves the directory as it
                // was.
                File.Delete(tempFullPathName);
                
            }
            catch (System.IO.IOException)
            { isWriteable = false; }
            catch (System.UnauthorizedAccessException)
            { isWriteable = false; }

            // Only IO and access errors count as not writable; any other exception passes out of
            // this method to the caller.
            if (!isWriteable)
            {
                // determine if the target device is Removable, either CD or USB
                if (FileUtilities.isRemovable(driveName))
                {
                    result = ImageSaveIssues.ReadOnlyRemovableDevice;
                }
                else
                {
                    result = ImageSaveIssues.ReadOnly;
                }
                
            }

            return result;
        }

        /// <summary>
        /// Returns true only when a drive whose Name equals the given root string exactly reports
        /// DriveType.Removable; no match or an IO error while listing drives gives false.
        /// </summary>
        public static bool isRemovable(string deviceName)
        {
            bool result = false;
            try
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // The plain string comparison needs the root in the same form as
                    // DriveInfo.Name, for example a drive letter followed by a colon and a
                    // backslash.
                    if (drive.Name == deviceName)
                    {
                        // if the device path matches get the drive type
                        if (drive.DriveType != DriveType.Removable)
                        {
                            // if the drive type isn't removable return false
                            break;
                        }
                        else 
                        {
                            // if removable return result = true
                            result = true;
                            break;
                        }
                    }
                }                
            }
            catch (IOException )
            {}
            return result;
        }

        public static void ReportIfSaveError(ImageSaveIssues result, string fileName)
        {
            // Each case combines a shared "could not save" line, a blank line and a more specific
            // reason; None falls through with no message.
            switch (result)
            {
                case ImageSaveIssues.ReadOnlyRemovableDevice:
                    MessageBox.Show(LanguageLookup.GetString("MESSAGE_COULD_NOT_SAVE_FILE") + Environment.NewLine +
                                    Environment.NewLine +
                                    LanguageLookup.GetString("MESSAGE_MEDIA_NON_WRITEABLE"),
                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case ImageSaveIssues.ReadOnly:
                    MessageBox.Show(LanguageLookup.GetString("MESSAGE_COULD_NOT_SAVE_FILE") + Environment.NewLine +
                                    Environment.NewLine +
                                    LanguageLookup.GetString("MESSAGE_THE_DIRECTORY_SELECTED_IS_WRITE_PROTECTED"),
                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case ImageSaveIssues.PathDoesNotExist:
                    MessageBox.Show(LanguageLookup.GetString("MESSAGE_COULD_NOT_SAVE_FILE") + Environment.NewLine +
                                    Environment.NewLine +
                                    LanguageLookup.GetString("MESSAGE_THE_FILE_PATH_PERCENT_1_DOES_NOT_EXIST").Replace("%1", System.IO.Path.GetDirectoryName(fileName)),
                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;

                case ImageSaveIssues.Unknown:
                    MessageBox.Show(LanguageLookup.GetString("MESSAGE_COULD_NOT_SAVE_FILE") + Environment.NewLine +
                                    Environment.NewLine +
                                    LanguageLookup.GetString("MESSAGE_COULD_NOT_SAVE_FILE_PERCENT_1").Replace("%1", fileName),
                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
        }
    }
}
