using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
	//
	// Summary:
	//     This class defines a set of utility functions.
	public class CQConnectorUtil : java.lang.Object
	{
		[System.Serializable]
		internal class NoCommonPathFoundException : java.lang.RuntimeException
		{
			//
			// Summary:
			//     Creates a new instance of the NoCommonPathFoundException class.
			//
			// Parameters:
			//   message:
			//     the detail message
			internal NoCommonPathFoundException(string message)
				: base(message)
			{
			}

			//
			// Summary:
			//     Used for deserialization.
			//
			// Parameters:
			//   info:
			//     Serialization info
			//
			//   context:
			//     Deserialization context
			protected NoCommonPathFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
				: base(info, context)
			{
			}
		}

		private static string userAreaDir;

		[System.ThreadStatic]
		public static java.util.Stack dateStack;

		public static bool m_enableLogging;

		public static bool m_enableExplicitLockUnlockMenus;

		internal static java.util.HashMap m_sessionConnNameMap;

		internal static java.util.HashMap m_sessionUserAreaList;

		internal static java.util.HashMap m_sessionCustomPackageInstalledMap;

		internal static java.util.HashMap m_sessionIgnoreLockTokensMap;

		private static string m_msgNodeIsLocked;

		private static string m_msgNodeNameHasInvalidChars;

		private static string m_CurrentDate;

		private static string fileNameNew;

		private static string fileNameOld;

		private static string filenameToUse;

		private static java.io.File logFile;

		public static string FILELOCKEDSTRING;

		public static string FILEUNLOCKEDSTRING;

		public static string NULLSTRING;

		public static string OWNERSTATUSSEPARATOR;

		public static string EMPTYSTRING;

		public static bool DEBUGLOGGING;

		public static bool ResolveOneLevelDepOn;

		public static java.lang.Integer MaxCacheCapacity;

		public static java.lang.Integer SingleLevelTTL;

		public static java.lang.Integer MultiLevelTTL;

		public static string CQPREFERENCEFILE;

		public static bool CheckinWithDep;

		public static java.util.List TraverserExtension;

		static CQConnectorUtil()
		{
			userAreaDir = new java.lang.StringBuilder(java.lang.String.valueOf((object)java.lang.System.getenv("APPDATA"))).append("\\Adobe\\FrameMaker\\CQ")
				.toString();
			dateStack = new java.util.Stack();
			m_enableLogging = true;
			m_enableExplicitLockUnlockMenus = false;
			m_sessionConnNameMap = new java.util.HashMap();
			m_sessionUserAreaList = new java.util.HashMap();
			m_sessionCustomPackageInstalledMap = new java.util.HashMap();
			m_sessionIgnoreLockTokensMap = new java.util.HashMap();
			// m_CurrentDate is still null here, so this first name is replaced by
			// SetCurrentDateandDate before any write.
			fileNameNew = new java.lang.StringBuilder(java.lang.String.valueOf((object)java.lang.System.getenv("APPDATA"))).append("\\Adobe\\FrameMaker\\CQ\\cqconnectorj_")
				.append(m_CurrentDate)
				.append(".log")
				.toString();
			fileNameOld = new java.lang.StringBuilder(java.lang.String.valueOf((object)java.lang.System.getenv("APPDATA"))).append("\\Adobe\\FrameMaker\\CQ\\cqconnectorj")
				.append(".log")
				.toString();
			// Logging starts on the undated file object; the first write switches to the daily
			// file.
			filenameToUse = fileNameOld;
			logFile = new java.io.File(filenameToUse);
			FILELOCKEDSTRING = "locked";
			FILEUNLOCKEDSTRING = "unlocked";
			NULLSTRING = "null";
			OWNERSTATUSSEPARATOR = ":";
			EMPTYSTRING = "";
			DEBUGLOGGING = false;
			ResolveOneLevelDepOn = false;
			MaxCacheCapacity = java.lang.Integer.valueOf(0);
			SingleLevelTTL = java.lang.Integer.valueOf(0);
			MultiLevelTTL = java.lang.Integer.valueOf(0);
			CQPREFERENCEFILE = new java.lang.StringBuilder(java.lang.String.valueOf((object)java.lang.System.getenv("APPDATA"))).append("\\Adobe\\FrameMaker\\16\\CQPreference.xml")
				.toString();
			CheckinWithDep = false;
			// File extensions treated as traversable; the list can be changed after start-up.
			TraverserExtension = new java.util.ArrayList(java.util.Arrays.asList((object[])new string[5] { "ditamap", "dita", "xml", "ditaval", "bookmap" }));
		}

		//
		// Summary:
		//     Sets debug logging on if true, off if false.
		//
		// Parameters:
		//   settingval:
		//     true to turn logging on, false to turn logging off.
		public static void SetDebugLogOnOrOff(bool settingval)
		{
			DEBUGLOGGING = settingval;
		}

		//
		// Summary:
		//     Get the setting for debug logging.
		//
		// Returns:
		//     true if debug logging is on, false if it is off.
		public static bool GetDebugLogOnOrOff()
		{
			return DEBUGLOGGING;
		}

		public static void SetResolveOneLevelDepOnOrOf(bool settingval)
		{
			ResolveOneLevelDepOn = settingval;
		}

		//
		// Summary:
		//     This function is used to query internal setting to find whether one level dependencies
		//     of the file should be checked while checking lock status, starting explorer etc.
		//
		// Returns:
		//     true if it is on, false if it is off.
		public static bool GetResolveOneLevelDepOnOrOf()
		{
			return ResolveOneLevelDepOn;
		}

		public static void SetCheckInWithDep(bool settingval)
		{
			CheckinWithDep = settingval;
		}

		public static string GetNodeIsLockedMessage()
		{
			return m_msgNodeIsLocked;
		}

		public static void SetNodeIsLockedMessage(string message)
		{
			m_msgNodeIsLocked = message;
		}

		public static string GetNodeNameHasInvalidCharsMsg()
		{
			return m_msgNodeNameHasInvalidChars;
		}

		/// <summary>
		/// Joins each node's file with a trailing tab, so a non-empty result always ends with a
		/// tab.
		/// </summary>
		public static string ArrayListToStringNode(java.util.ArrayList @in)
		{
			string result;
			try
			{
				java.lang.StringBuilder stringBuilder = new java.lang.StringBuilder();
				java.util.Iterator iterator = @in.iterator();
				while (iterator.hasNext())
				{
					// Every element must be a CQFileNode; any other type throws, the error is
					// logged and "" is returned.
					CQFileNode cQFileNode = (CQFileNode)iterator.next();
					stringBuilder.append(cQFileNode.getFile());
					stringBuilder.append("\t");
				}

				result = stringBuilder.toString();
			}
			catch (java.lang.Exception ex)
			{
				WriteStackToLog((System.Exception)ex);
				result = "";
			}

			return result;
		}

		public static string ArrayListToString(java.util.ArrayList @in)
		{
			string result;
			try
			{
				java.lang.StringBuilder stringBuilder = new java.lang.StringBuilder();
				java.util.Iterator iterator = @in.iterator();
				while (iterator.hasNext())
				{
					string item = (string)iterator.next();
					stringBuilder.append(item);
					stringBuilder.append("\t");
				}

				result = stringBuilder.toString();
			}
			catch (java.lang.Exception ex)
			{
				WriteStackToLog((System.Exception)ex);
				result = "";
			}

			return result;
		}

		public static string ListToString(java.util.List @in)
		{
			string result;
			try
			{
				java.lang.StringBuilder stringBuilder = new java.lang.StringBuilder();
				java.util.Iterator iterator = @in.iterator();
				while (iterator.hasNext())
				{
					string item = (string)iterator.next();
					stringBuilder.append(item);
					stringBuilder.append("\t");
				}

				result = stringBuilder.toString();
			}
			catch (java.lang.Exception ex)
			{
				WriteStackToLog((System.Exception)ex);
				result = "";
			}

			return result;
		}

		public static void SetNodeNameHasInvalidCharsMsg(string message)
		{
			m_msgNodeNameHasInvalidChars = message;
		}

		public static string GetDefaultUserArea()
		{
			return userAreaDir;
		}

		public static void SetUserArea(string folder, bool createFolder)
		{
			// A folder that does not exist is used only when createFolder is set; mkdir makes just
			// the last level, and the path is kept even if that fails.
			if (folder != null && !folder.Equals(""))
			{
				java.io.File file = new java.io.File(folder);
				if (file.exists())
				{
					userAreaDir = folder;
				}
				else if (createFolder)
				{
					file.mkdir();
					userAreaDir = folder;
				}
			}
		}

		public static java.io.File getWorkingApplicationDir(string cmsSession)
		{
			// An unknown session has no map entries and yields a path like "null\null".
			string dirPath = new java.lang.StringBuilder(java.lang.String.valueOf(m_sessionUserAreaList.get(cmsSession))).append("\\")
				.append((string)m_sessionConnNameMap.get(cmsSession))
				.toString();
			return new java.io.File(dirPath);
		}

		public static java.io.File getViewOnlyApplicationDir(string cmsSession)
		{
			string dirPath = new java.lang.StringBuilder(java.lang.String.valueOf(m_sessionUserAreaList.get(cmsSession))).append("\\")
				.append((string)m_sessionConnNameMap.get(cmsSession))
				.append("_viewOnly")
				.toString();
			return new java.io.File(dirPath);
		}

		public static void cleanUp(string cmsSession)
		{
			string dirPath = new java.lang.StringBuilder(java.lang.String.valueOf(m_sessionUserAreaList.get(cmsSession))).append("\\")
				.append((string)m_sessionConnNameMap.get(cmsSession))
				.append("_viewOnly")
				.toString();
			java.io.File file = new java.io.File(dirPath);
			if (file.exists())
			{
				// File.delete removes a folder only when it is empty, so a _viewOnly folder with
				// files stays.
				file.delete();
			}
		}

		public static void createCRXApplicationDir(string cmsSession, string userArea, string Name)
		{
			string area;
			// An empty userArea falls back to the default user area; a null userArea throws.
			if (!userArea.Equals(""))
			{
				area = userArea;
			}
			else
			{
				area = userAreaDir;
			}

			string folder = new java.lang.StringBuilder(java.lang.String.valueOf((object)area)).append("\\")
				.append(Name)
				.toString();
			java.io.File file = new java.io.File(folder);
			// The name and the user area are recorded for the session even if the folder cannot be
			// made; getWorkingApplicationDir relies on both entries.
			m_sessionConnNameMap.put(cmsSession, Name);
			m_sessionUserAreaList.put(cmsSession, area);
			if (!file.exists())
			{
				file.mkdirs();
			}
		}

		public static void deleteLocalFile(string fileName)
		{
			try
			{
				java.io.File file = new java.io.File(fileName);
				if (file.exists())
				{
					// forceDelete also removes folders with their contents; errors are logged, not
					// thrown.
					org.apache.commons.io.FileUtils.forceDelete(file);
				}
			}
			catch (java.lang.Exception ex)
			{
				WriteStringToLog("  {deleteLocalFile} failed", fileName);
				WriteStackToLog(ex);
			}
		}

		public static void makeLocalFileReadOnly(string fileName)
		{
			try
			{
				java.io.File file = new java.io.File(fileName);
				if (file.exists())
				{
					file.setReadOnly();
				}
			}
			catch (java.lang.Exception)
			{
				WriteStringToLog("  {makeLocalFileReadOnly} failed", fileName);
			}
		}

		public static void deleteTempFile(string fileName)
		{
			try
			{
				java.io.File file = new java.io.File(fileName);
				if (file.exists())
				{
					// Only schedules deletion when the JVM exits; the file stays until then.
					file.deleteOnExit();
				}
			}
			catch (java.lang.Exception)
			{
			}
		}

		internal static string ReadFile(string path)
		{
			try
			{
				java.io.FileInputStream fileInputStream = new java.io.FileInputStream(new java.io.File(path));
				java.nio.channels.FileChannel channel = fileInputStream.getChannel();
				// Maps the whole file read-only and decodes it with the platform default charset;
				// on any failure the method returns null.
				java.nio.MappedByteBuffer mappedByteBuffer = channel.map(java.nio.channels.FileChannel.MapMode.READ_ONLY, 0L, channel.size());
				string content = java.nio.charset.Charset.defaultCharset().decode((java.nio.ByteBuffer)mappedByteBuffer).toString();
				fileInputStream.close();
				return content;
			}
			catch (java.lang.Exception)
			{
			}

			return null;
		}

		public static void ClearLogStack()
		{
			dateStack?.clear();
		}

		//
		// Summary:
		//     This method is used to write a message to the log file even if the debug logging
		//     is disabled. This method should be used for writing error messages that are needed
		//     even if debug logging is turned off.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		//
		//   end:
		public static void AlwaysWriteStringToLog(string message, bool end)
		{
			WriteStringToLogImpl(message, "", end, always: true);
		}

		//
		// Summary:
		//     This method is used to write a message to the log file even if the debug logging
		//     is disabled. This method should be used for writing error messages that are needed
		//     even if debug logging is turned off.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		public static void AlwaysWriteStringToLog(string message)
		{
			WriteStringToLogImpl(message, "", end: false, always: true);
		}

		//
		// Summary:
		//     This method is used to write a message to the log file even if the debug logging
		//     is disabled. This method should be used for writing error messages that are needed
		//     even if debug logging is turned off.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		//
		//   nodePath:
		public static void AlwaysWriteStringToLog(string message, string nodePath)
		{
			WriteStringToLogImpl(message, nodePath, end: false, always: true);
		}

		//
		// Summary:
		//     This method is used to write a message to the log file even if the debug logging
		//     is disabled. This method should be used for writing error messages that are needed
		//     even if debug logging is turned off.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		//
		//   nodePath:
		//
		//   end:
		public static void AlwaysWriteStringToLog(string message, string nodePath, bool end)
		{
			WriteStringToLogImpl(message, nodePath, end, always: true);
		}

		//
		// Summary:
		//     This method writes a message to the log file if debug logging is turned on.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		public static void WriteStringToLog(string message)
		{
			if (DEBUGLOGGING)
			{
				WriteStringToLogImpl(message, "", end: false, always: false);
			}
		}

		//
		// Summary:
		//     This method writes a message to the log file if debug logging is turned on.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		//
		//   end:
		//     Set to true if the function that is calling this function is end of the function.
		//     For the beginning of the function end is set to false.
		public static void WriteStringToLog(string message, bool end)
		{
			if (DEBUGLOGGING)
			{
				WriteStringToLogImpl(message, "", end, always: false);
			}
		}

		//
		// Summary:
		//     This method writes the message in the log file if the debug logging is on. It also
		//     writes the timestamp at the end of the message. Further, if the function that calls this
		//     function is at the end of the function, it calculates and writes the time taken for
		//     the function to run.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		//
		//   nodePath:
		//     Calling function should pass the local path of the file being worked upon to this
		//     function. Many functions have the localpath in their parameters list.
		public static void WriteStringToLog(string message, string nodePath)
		{
			if (DEBUGLOGGING)
			{
				WriteStringToLogImpl(message, nodePath, end: false, always: false);
			}
		}

		//
		// Summary:
		//     This method writes the message in the log file if the debug logging is on. It also
		//     writes the timestamp at the end of the message. Further, if the function that calls this
		//     function is at the end of the function, it calculates and writes the time taken for
		//     the function to run.
		//
		// Parameters:
		//   message:
		//     String to be written in the log file.
		//
		//   nodePath:
		//
		//   end:
		public static void WriteStringToLog(string message, string nodePath, bool end)
		{
			if (DEBUGLOGGING)
			{
				WriteStringToLogImpl(message, nodePath, end, always: false);
			}
		}

		//
		// Summary:
		//     This method writes the given text to the log file regardless of the debug
		//     logging setting.
		//
		// Parameters:
		//   message:
		//     Output of exception.printStackTrace()
		public static void WriteStackToLog(string message)
		{
			WriteStringToLogStack(message, "");
		}

		public static void WriteStringToFile(string fName, string data)
		{
			try
			{
				java.io.File file = new java.io.File(fName);
				if (!file.exists())
				{
					file.createNewFile();
				}

				java.io.FileWriter fileWriter = new java.io.FileWriter(file.getAbsoluteFile(), true);
				java.io.BufferedWriter bufferedWriter = new java.io.BufferedWriter(fileWriter);
				bufferedWriter.write(data);
				bufferedWriter.close();
				fileWriter.close();
			}
			catch (java.lang.Exception)
			{
			}
		}

		/// <summary>
		/// Writes one log entry framed by a separator line, tagged with the thread id and optional
		/// node path; failures are swallowed so logging never throws to callers.
		/// </summary>
		public static void WriteStringToLogImpl(string message, string nodePath, bool end, bool always)
		{
			// Entries marked always are written even when m_enableLogging is off; the public
			// WriteStringToLog overloads also check DEBUGLOGGING before reaching here.
			if (!m_enableLogging && !always)
			{
				return;
			}
			try
			{
				java.text.DateFormat dateFormat = new java.text.SimpleDateFormat("HH:mm:ss");
				java.text.DateFormat dateFormat2 = new java.text.SimpleDateFormat("dd/MM/yyyy HH:mm:ss");
				java.util.Date date = new java.util.Date();
				string timestamp = dateFormat2.format(date);
				java.util.Date localTime = GetLocalTime();
				string pathTag = "";
				string prefix = "[AEM]";
				prefix = new java.lang.StringBuilder(java.lang.String.valueOf((object)prefix)).append(" [Thread = ")
					.append(java.lang.Thread.currentThread().getId())
					.append("]")
					.toString();
				// A null nodePath throws here and is swallowed by the catch, so nothing is logged;
				// callers pass "" when they have no path.
				if (nodePath.Length != 0)
				{
					pathTag = new java.lang.StringBuilder(" [").append(nodePath).append("]")
						.toString();
				}

				writeStringToFile(filenameToUse, "=======================================================================================================================================================================================================\n");
				if (!end)
				{
					writeStringToFile(filenameToUse, new java.lang.StringBuilder(java.lang.String.valueOf((object)prefix)).append(pathTag).append(message)
						.append(" start = (")
						.append(timestamp)
						.append(") ")
						.append("\n")
						.toString());
					// The start time is pushed only for start entries and popped by the end entry,
					// on a stack of the thread's own, so durations come out right when each
					// thread's calls nest properly.
					(dateStack ?? (dateStack = new java.util.Stack())).push(localTime);
				}
				else
				{
					// Each end entry pops the time pushed by the matching start entry, so start
					// and end calls must nest in pairs; an end with nothing pushed throws, and the
					// catch below drops the line.
					java.util.Date startTime = (java.util.Date)dateStack.pop();
					writeStringToFile(filenameToUse, new java.lang.StringBuilder(java.lang.String.valueOf((object)prefix)).append(pathTag).append(message)
						.append(" end = (")
						.append(timestamp)
						.append("), duration = (")
						.append(localTime.getTime() - startTime.getTime())
						.append(" ms)")
						.append(") ")
						.append("\n")
						.toString());
				}
			}
			catch (System.Exception)
			{
			}
		}

		private static java.util.Date GetLocalTime()
		{
			java.util.Calendar calendar = java.util.Calendar.getInstance();
			calendar.getTime();
			return calendar.getTime();
		}

		/// <summary>
		/// The fName argument is not used; data always goes to logFile.
		/// </summary>
		private static void writeStringToFile(string fName, string data)
		{
			// One lock for all writers, so threads neither interleave writes nor race on the file
			// name fields. The date-stamped file name is refreshed before each write, so entries
			// go to the file for the current day.
			lock (typeof(CQConnectorUtil))
			{
				SetCurrentDateandDate();
				try
				{
					if (!logFile.exists())
					{
						logFile.createNewFile();
					}

					java.io.FileWriter fileWriter = new java.io.FileWriter(logFile.getAbsoluteFile(), true);
					java.io.BufferedWriter bufferedWriter = new java.io.BufferedWriter(fileWriter);
					bufferedWriter.write(data);
					bufferedWriter.close();
					fileWriter.close();
				}
				catch (java.lang.Exception)
				{
				}
			}
		}

		public static void SetCurrentDateandDate()
		{
			java.text.DateFormat dateFormat = new java.text.SimpleDateFormat("yyyy-MM-dd");
			java.util.Calendar instance = java.util.Calendar.getInstance();
			string currentDate = dateFormat.format(instance.getTime());
			m_CurrentDate = currentDate;
			// fileNameNew is built with the date while fileNameOld has none, so these differ and
			// the daily name is rebuilt on every call.
			if (!fileNameOld.Equals(fileNameNew))
			{
				fileNameNew = new java.lang.StringBuilder(java.lang.String.valueOf((object)java.lang.System.getenv("APPDATA"))).append("\\Adobe\\FrameMaker\\CQ\\cqconnectorj_")
					.append(currentDate)
					.append(".log")
					.toString();
				filenameToUse = fileNameNew;
				logFile = new java.io.File(filenameToUse);
			}
		}

		/// <summary>
		/// Renders the exception's Java-style stack trace into a string for the log.
		/// </summary>
		private static string getStackTrace(System.Exception ex)
		{
			java.io.StringWriter stringWriter = new java.io.StringWriter();
			java.lang.Throwable.instancehelper_printStackTrace(ex, new java.io.PrintWriter(stringWriter));
			return stringWriter.toString();
		}

		public static void WriteStringToLogStack(string message, string nodePath)
		{
			WriteStringToLogImpl(message, nodePath, end: false, always: true);
		}

		public static void WriteStackToLog(System.Exception t)
		{
			WriteStackToLog(t, "");
		}

		public static void WriteStackToLog(System.Exception t, string nodePath)
		{
			string stackTrace = getStackTrace(t);
			WriteStringToLogStack(stackTrace, nodePath);
		}

		/// <summary>
		/// Returns targetPath expressed relative to basePath using pathSeparator, or null when the
		/// paths share no leading segment or any step throws.
		/// </summary>
		public static string getRelativePath(string targetPath, string basePath, string pathSeparator)
		{
			string normalTarget;
			string normalBase;
			try
			{
				// Both paths are normalized first so "." and ".." segments and trailing separators
				// do not upset the segment comparison below.
				normalTarget = org.apache.commons.io.FilenameUtils.normalizeNoEndSeparator(targetPath);
				normalBase = org.apache.commons.io.FilenameUtils.normalizeNoEndSeparator(basePath);
				if (pathSeparator.Equals("/"))
				{
					normalTarget = org.apache.commons.io.FilenameUtils.separatorsToUnix(normalTarget);
					normalBase = org.apache.commons.io.FilenameUtils.separatorsToUnix(normalBase);
				}
				else
				{
					// Only "/" and "\" are accepted as separators; any other value gives null.
					if (!pathSeparator.Equals("\\"))
					{
						return null;
					}

					normalTarget = org.apache.commons.io.FilenameUtils.separatorsToWindows(normalTarget);
					normalBase = org.apache.commons.io.FilenameUtils.separatorsToWindows(normalBase);
				}
			}
			catch (java.lang.Exception)
			{
				return null;
			}

			string[] baseSegments;
			string[] targetSegments;
			java.lang.StringBuffer commonPrefix;
			int commonCount;
			try
			{
				// The separator is quoted because split takes a regular expression and a bare
				// backslash would not be a valid pattern.
				baseSegments = java.lang.String.instancehelper_split(normalBase, java.util.regex.Pattern.quote(pathSeparator));
				targetSegments = java.lang.String.instancehelper_split(normalTarget, java.util.regex.Pattern.quote(pathSeparator));
				commonPrefix = new java.lang.StringBuffer();
				commonCount = 0;
				// Segments are compared ignoring case, so C:\Docs and c:\docs count as the same
				// prefix.
				while (commonCount < targetSegments.Length && commonCount < baseSegments.Length && string.Equals(targetSegments[commonCount], baseSegments[commonCount], StringComparison.OrdinalIgnoreCase))
				{
					// The last base segment is appended without a trailing separator, so the
					// prefix length used below matches the target text exactly when the whole base
					// matches.
					if (commonCount == baseSegments.Length - 1)
					{
						commonPrefix.append(targetSegments[commonCount]);
					}
					else
					{
						commonPrefix.append(new java.lang.StringBuilder(java.lang.String.valueOf((object)targetSegments[commonCount])).append(pathSeparator)
							.toString());
					}

					commonCount++;
				}

				// With not even the first segment in common (for example different drive letters)
				// no relative path exists, so null is returned.
				if (commonCount == 0)
				{
					return null;
				}
			}
			catch (java.lang.Exception)
			{
				return null;
			}

			try
			{
				bool baseIsFile = true;
				java.io.File file = new java.io.File(normalBase);
				// A base that exists decides file or folder from the disk; one that does not is
				// taken as a file unless the caller's path ends with the separator.
				if (file.exists())
				{
					baseIsFile = file.isFile();
				}
				else if (basePath.EndsWith(pathSeparator, StringComparison.Ordinal))
				{
					baseIsFile = false;
				}

				java.lang.StringBuffer relative = new java.lang.StringBuffer();
				if (baseSegments.Length != commonCount)
				{
					// When the base is a file its last segment is the file name, so one fewer ".."
					// is needed; for example, base C:\a\d\x.dita matched at 2 of 4 segments gives
					// one "..", and as a folder it gives two.
					int parentCount = baseIsFile ? (baseSegments.Length - commonCount - 1) : (baseSegments.Length - commonCount);
					for (int i = 0; i < parentCount; i++)
					{
						relative.append(new java.lang.StringBuilder("..").append(pathSeparator)
							.toString());
					}
				}

				// Keeps the tail of the target past the matched prefix; for example, target
				// C:\a\b\c.xml and base C:\a\d gives "..\" plus "b\c.xml" when base is a folder.
				relative.append(normalTarget.Substring(commonPrefix.length()));
				return relative.toString();
			}
			catch (java.lang.Exception)
			{
			}

			return null;
		}

		public static bool IsLockUnLockMenuDisabled()
		{
			return m_enableExplicitLockUnlockMenus;
		}

		public static bool GetCheckInWithDep()
		{
			return CheckinWithDep;
		}
	}
