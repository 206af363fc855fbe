/*
 * Tracks the Python interpreter, its version and the Java executable used to run external tools,
 * saving choices through RunnerSettings. PythonFile is read from settings for the current version
 * on first access. Setting it directly saves the file and may adopt its version. Setting Version
 * looks up the matching file under a guard flag, so nothing is saved back. The interpreter runner
 * is rebuilt on each PythonFile assignment and otherwise created lazily with a cached working
 * directory.
 */
using System;
using System.IO;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.IO;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard
{
	public class RunnerAdmin
	{
		private RunExternalExecutable pythonField;
		private FileInfo pythonFileField = null;
		private string versionField = "3";
		private string workingDirectoryField = null;
		/// <summary>
		/// True only while the Version setter assigns PythonFile, which skips saving and version
		/// adoption.
		/// </summary>
		private bool updatingPythonVersionField = false;

		private bool initial = true;

		public RunnerAdmin()
		{
		}

		[Format("Python interpreter|python*.exe")]
		[Exists]
		[NotClear(ValidationResultType.Error)]
		public FileInfo PythonFile
		{
			get
			{
				// The settings lookup runs only on the first read; later reads return the field,
				// even when it is null.
				if (initial)
				{
					initial = false;
					this.pythonFileField = RunnerSettings.GetPythonFile(versionField, false);
				}
				return pythonFileField;
			}
			set
			{
				pythonFileField = value;
				if (!updatingPythonVersionField)
				{
					string newVersion = RunnerSettings.GetPythonVersionText(pythonFileField.FullName);
					RunnerSettings.SetPythonFile(pythonFileField, newVersion);
					RunnerSettings.Save();
					FileInfo newFile = RunnerSettings.GetPythonFile(this.versionField, false);
					// Version takes the file's own version text only when settings map the current
					// version to a different file or to none.
					if (newFile == null || !newFile.FullName.Equals(this.pythonFileField.FullName))
					{
						this.versionField = newVersion;
					}
				}
				// A file missing on disk leaves no runner.
				if (pythonFileField != null && File.Exists(pythonFileField.FullName))
				{
					pythonField = new RunExternalExecutable(pythonFileField.FullName, GetWorkingDirectory());
				}
				else
				{
					pythonField = null;
				}
			}
		}

		[Translation("Version")]
		[XmlOrder(1)]
		[Version("3")]
		public string Version
		{
			get
			{
				return versionField;
			}
			set
			{
				if (versionField != value)
				{
					versionField = value;
					try
					{
						updatingPythonVersionField = true;
						this.PythonFile = RunnerSettings.GetPythonFile(versionField, false);
					}
					finally
					{
						updatingPythonVersionField = false;
					}
				}
			}
		}

		[Translation("Version")]
		public string UsedVersion
		{
			get
			{
				if (this.PythonFile != null)
				{
					return "(" + RunnerSettings.GetPythonVersionText(this.PythonFile.FullName) + ")";
				}
				else
				{
					return "(-)";
				}
			}
		}

		public RunExternalExecutable Python
		{
			get
			{
				if (pythonField == null)
				{
					// Reading PythonFile here triggers the first-time settings lookup.
					if (PythonFile != null)
					{
						pythonField = new RunExternalExecutable(pythonFileField.FullName, GetWorkingDirectory());
					}
				}
				return pythonField;
			}
		}

		public FileInfo JavaFile
		{
			get
			{
				return RunnerSettings.GetJavaFile();
			}
			set
			{
				// Settings are saved only when the new file differs from the stored one.
				if (!FileSupport.AreEqual(value, RunnerSettings.GetJavaFile()))
				{
					RunnerSettings.SetJavaFile(value);
					RunnerSettings.Save();
				}
			}
		}

		public string GetWorkingDirectory()
		{
			// Resolved once and reused for every runner created afterwards.
			if (String.IsNullOrWhiteSpace(workingDirectoryField))
			{
				workingDirectoryField = FileSupport.GetWorkingDirectory("ProbabilisticTools");
			}
			return workingDirectoryField;
		}
	}
}
