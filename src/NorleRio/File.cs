/*
 * Wraps common file and directory calls so that any exception is swallowed and a fallback value is
 * returned instead: false from the existence checks, null from the create calls, and an empty
 * array from the file listing. Delete and move calls fail silently, so callers must check these
 * fallbacks to notice an error.
 */
using System.IO;

namespace NorleRio
{
	public static class myFile
	{
		public static bool Exists(string Filename)
		{
			bool result = false;
			try
			{
				result = File.Exists(Filename);
			}
			catch
			{
			}
			return result;
		}

		public static void Delete(string Filename)
		{
			try
			{
				File.Delete(Filename);
			}
			catch
			{
			}
		}

		public static void Move(string fFilename, string tFilename)
		{
			try
			{
				File.Move(fFilename, tFilename);
			}
			catch
			{
			}
		}

		public static FileStream Create(string Filename)
		{
			FileStream stream = null;
			try
			{
				stream = File.Create(Filename);
			}
			catch
			{
			}
			return stream;
		}
	}

	public static class myDirectory
	{
		public static bool Exists(string DirectoryName)
		{
			bool result = false;
			try
			{
				result = Directory.Exists(DirectoryName);
			}
			catch
			{
			}
			return result;
		}

		public static void Delete(string DirectoryName)
		{
			try
			{
				Directory.Delete(DirectoryName);
			}
			catch
			{
			}
		}

		public static string[] GetFiles(string path)
		{
			// Starting with an empty array means a failed listing yields zero files rather than
			// null, so callers can loop over the result without a null check.
			string[] files = new string[0];
			try
			{
				files = Directory.GetFiles(path);
			}
			catch
			{
			}
			return files;
		}

		public static DirectoryInfo Create(string DirectoryName)
		{
			DirectoryInfo info = null;
			try
			{
				info = Directory.CreateDirectory(DirectoryName);
			}
			catch
			{
			}
			return info;
		}

		/// <summary>
		/// Same as Create, so it also returns null on failure.
		/// </summary>
		public static DirectoryInfo CreateDirectory(string DirectoryName)
		{
			return Create(DirectoryName);
		}
	}
}
