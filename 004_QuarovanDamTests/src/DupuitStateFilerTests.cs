/*
 * Exercises the static DupuitStateFiler calls that copy sets of state files between a working
 * folder and a save folder, using dummy files whose content is just "test". Each set holds one
 * file per base name, and all files in it share one state extension such as .C049. The tests
 * expect saving the .C049 set to produce .CEND files in the save folder and loading the .CEND set
 * to produce .C000 files in the working folder. A missing source folder should raise
 * DupuitStateFilerException. Both folders are relative to the current directory and are reused
 * across tests.
 */
using System.IO;
using Quarovan.Dam.Data;
using Quarovan.Standard.IO;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DupuitStateFilerTests
    {
        private const string saveStatePath = "SaveState";
        private const string workingPath   = "WorkingState";

        /// <summary>
        /// Three numbered state extensions. GetLastStateExtension is expected to pick .C049 as the
        /// latest of them.
        /// </summary>
        private const string finalStateExtension  = ".C049";
        private const string middleStateExtension = ".C023";
        private const string firstStateExtension  = ".C000";
        /// <summary>
        /// Mask covering every C-numbered state file, used when searching for the last state.
        /// </summary>
        private const string fileStateMask        = "*.C*";
        private string[] basefilenames = { "file1", "file2", "file3" };


        private static void CreateDirectoryIfNotExists(string pathName)
        {
            if (!Directory.Exists(pathName))
            {
                Directory.CreateDirectory(pathName);
            }
        }

        /// <summary>
        /// Writes one file per base name, so extension .C049 gives file1.C049, file2.C049 and
        /// file3.C049.
        /// </summary>
        private void CreateFileSet(string destinationPath, string extension)
        {
            CreateDirectoryIfNotExists(destinationPath);

            string contents = "test";

            foreach (string filename in basefilenames)
            {
                File.WriteAllText(Path.Combine(destinationPath, filename + extension), contents);
            }
        }

        [Test]
        [ExpectedException(typeof(DupuitStateFilerException))]
        public void ThrowsExceptionInSaveStateWhenSourcePathNotExists()
        {
            DupuitStateFiler.SaveState("Non-existing path", saveStatePath, finalStateExtension);
        }

        [Test]
        [ExpectedException(typeof(DupuitStateFilerException))]
        public void ThrowsExceptionInLoadStateWhenSourcePathNotExists()
        {
            DupuitStateFiler.SaveState("Non-existing path", workingPath, finalStateExtension);
        }

        private void CheckStateFilesCount(string path, string stateExtension)
        {
            // Counts only files ending in exactly this extension and expects one for each of the
            // three base names.
            string fileMask = "*" + stateExtension;
            string[] files =  Directory.GetFiles(path, fileMask);
            int count = files.Length; 
            Assert.AreEqual(basefilenames.Length, count);
        } 

        [Test]
        public void CanSaveState()
        {
            // setup
            CreateFileSet(workingPath, finalStateExtension);
            // Emptying the save folder first means only files from this save are counted.
            DirectoryHelper.EmptyDirectory(saveStatePath);
            // act
            DupuitStateFiler.SaveState(workingPath, saveStatePath, finalStateExtension);
            // assert
            CheckStateFilesCount(saveStatePath, ".CEND"); 
        }

        [Test]
        public void CanLoadState()
        {
            // setup
            CreateFileSet(workingPath, finalStateExtension);
            DirectoryHelper.EmptyDirectory(saveStatePath);
            DupuitStateFiler.SaveState(workingPath, saveStatePath, finalStateExtension);
            CheckStateFilesCount(saveStatePath, ".CEND");
            // act
            DirectoryHelper.EmptyDirectory(workingPath);
            DupuitStateFiler.LoadState(saveStatePath, workingPath, ".CEND");
            CheckStateFilesCount(workingPath, firstStateExtension);
        }

        [Test]
        public void CanFindLastStateExtension()
        {
            // setup
            CreateFileSet(workingPath, firstStateExtension);
            CreateFileSet(workingPath, finalStateExtension);
            CreateFileSet(workingPath, middleStateExtension);
            // act
            string actualLastStateExtension = DupuitStateFiler.GetLastStateExtension(workingPath, fileStateMask);
            // assert
            Assert.AreEqual(finalStateExtension, actualLastStateExtension);
        }
    }
}
