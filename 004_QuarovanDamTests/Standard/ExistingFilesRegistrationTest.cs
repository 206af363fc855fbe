/*
 * Checks that registering a file still keeps the entries already stored in the list file, even
 * when an earlier lookup could not read that file. The test writes to the real list file in the
 * common application data folder. It saves that file's bytes first and restores or deletes it at
 * the end, because the file is shared by the whole machine.
 */
using System;
using System.IO;
using NUnit.Framework;
using Quarovan.Standard.IO;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class ExistingFilesRegistrationTest
    {
        /// <summary>
        /// The list file is locked while it is first read (the lookup answers nothing); a file
        /// registered afterwards is added to the stored entries, which stay in the file.
        /// </summary>
        [Test]
        public void RegisteringAfterAFailedReadKeepsTheStoredEntries()
        {
            var settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ExistingFiles.txt");
            // Null when no list existed, so the finally block deletes the file instead of writing
            // old bytes back.
            var original = File.Exists(settingsFile) ? File.ReadAllBytes(settingsFile) : null;
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                var stored = Path.Combine(folder, "stored.txt");
                File.WriteAllText(settingsFile, "stored.txt=" + stored + Environment.NewLine);
                // FileShare.None keeps the lookup from reading the list while this stream is open;
                // the lookup must answer null rather than throw.
                using (new FileStream(settingsFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.IsNull(ExistingFilesRegistration.GetExistingFile(new FileInfo(Path.Combine(folder, "moved.txt"))));
                }

                var added = Path.Combine(folder, "added.txt");
                File.WriteAllText(added, "");
                ExistingFilesRegistration.RegisterExistingFile(new FileInfo(added));

                // The line for stored.txt, written before the failed read, must still be there
                // beside the new one.
                var lines = File.ReadAllLines(settingsFile);
                CollectionAssert.Contains(lines, "stored.txt=" + stored);
                CollectionAssert.Contains(lines, "added.txt=" + added);
            }
            finally
            {
                if (original != null)
                {
                    File.WriteAllBytes(settingsFile, original);
                }
                else
                {
                    File.Delete(settingsFile);
                }
                // Recursive, so added.txt goes with the folder.
                Directory.Delete(folder, true);
            }
        }
    }
}
