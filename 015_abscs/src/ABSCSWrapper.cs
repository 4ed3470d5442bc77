/*
 * Loads a native library matching the process bitness from the entry assembly's folder and exposes
 * its exports to managed callers. The constructor resolves each export by name into a Cdecl
 * delegate kept in a private field. Public methods forward their arguments to those delegates and
 * return the native int result unchanged. The Mdm-prefixed variants pass null where the plain
 * variants take a password or file name. GetBiosItem and SetBiosItem sit on top of the buffered
 * read and write. They locate the "@current" line in the returned text and read or rewrite its
 * quoted value. The module handle lives in absLib and is released by the finalizer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

//
// ABS Client SDK Wrapper for C# Interface
//
namespace abscs
{
	/// <summary>
	/// Owns one native module handle per instance. Every public method calls a delegate that the
	/// constructor filled from that module.
	/// </summary>
	public class ABSCSWrapper
	{
		/// <summary>
		/// Marshals the path as UTF-16 because CharSet is Unicode. It returns IntPtr.Zero when the
		/// module cannot be loaded, and the constructor checks for that.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr LoadLibrary(string dllToLoad);
		/// <summary>
		/// No CharSet is given, so the export name is marshalled as an ANSI string, which is the
		/// form GetProcAddress accepts.
		/// </summary>
		[DllImport("kernel32.dll")]
		static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
		[DllImport("kernel32.dll")]
		static extern bool FreeLibrary(IntPtr hModule);



		/// <summary>
		/// Looks up one export by name and returns null when it is absent, so a missing export
		/// leaves its field null rather than throwing here. Otherwise it wraps the raw pointer in a
		/// delegate of type t, and the caller casts it to the matching private delegate type.
		/// </summary>
		static Delegate GetAddress(IntPtr instance, string functionName, Type t)
		{
			IntPtr ptr = GetProcAddress(instance, functionName);

			if (ptr == IntPtr.Zero)
				return null;

			return Marshal.GetDelegateForFunctionPointer(ptr, t);
		}

		/// <summary>
		/// Splits the Path environment value on ';' and returns the first entry whose text contains
		/// "BriveriaConfigurationTool". It returns an empty string when no entry matches. For
		/// example, "C:\\A;D:\\BriveriaConfigurationTool\\bin" yields the second entry.
		/// </summary>
		private static String GetActPath()
		{
			String path = Environment.GetEnvironmentVariables()["Path"].ToString();
			string[] paths = path.Split(';');
			string briveria_config_path = "";
			foreach (string p in paths)
			{
				if (p.Contains("BriveriaConfigurationTool"))
				{
					briveria_config_path = p;
					break;
				}
			}
			return briveria_config_path;
		}

		/// <summary>
		/// Appends a trailing backslash so the constructor can concatenate a bare DLL file name
		/// directly onto the result.
		/// </summary>
		private static String GetExePath()
		{
			return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\";
		}

		/// <summary>
		/// Stays IntPtr.Zero when loading failed. Otherwise it holds the module that every resolved
		/// delegate points into, so it must stay loaded while any delegate can be called.
		/// </summary>
		IntPtr absLib = IntPtr.Zero;

		/// <summary>
		/// Resolves every export once, up front. Later calls do no lookup and rely on these fields
		/// being set.
		/// </summary>
		public ABSCSWrapper()
		{
			String dlllPath = "";
			String curr_path = GetExePath();

			// A process can only load a native module built for its own architecture, so a 64-bit
			// process loads abs.dll and a 32-bit one loads abs_x86.dll.
			if (Environment.Is64BitProcess)
			{
				dlllPath = curr_path + "abs.dll";
			}
			else
			{
				dlllPath = curr_path + "abs_x86.dll";
			}
			// The path is absolute, built from the executable's folder, so the module is taken
			// from next to the application.
			absLib = LoadLibrary(dlllPath);
			if ( absLib != IntPtr.Zero)
			{
				// Each lookup is independent. An export that the loaded module lacks leaves only
				// its own field null, and the method that calls that field throws
				// NullReferenceException when invoked.
				_AbsInitialize = (absInitialize)GetAddress(absLib, "AbsInitialize", typeof(absInitialize));
				_AbsFinalize = (absFinalize)GetAddress(absLib, "AbsFinalize", typeof(absFinalize));
				_CreateAdminPasswordFile = (createAdminPasswordFile)GetAddress(absLib, "CreateAdminPasswordFile", typeof(createAdminPasswordFile));
				_RenewAdminPasswordFile = (renewAdminPasswordFile)GetAddress(absLib, "RenewAdminPasswordFile", typeof(renewAdminPasswordFile));
				// The export names here end in "WithCredential" while the delegate and field names
				// end in "WithSignature". The export string is what GetProcAddress matches.
				_RenewAdminPasswordFileWithSignature = (renewAdminPasswordFileWithSignature)GetAddress(absLib, "RenewAdminPasswordFileWithCredential", typeof(renewAdminPasswordFileWithSignature));
				_RenewAdminPassword = (renewAdminPassword)GetAddress(absLib, "RenewAdminPassword", typeof(renewAdminPassword));
				_RenewAdminPasswordWithSignature = (renewAdminPasswordWithSignature)GetAddress(absLib, "RenewAdminPasswordWithCredential", typeof(renewAdminPasswordWithSignature));
				_SetUsbLockFunction = (setUsbLockFunction)GetAddress(absLib, "SetUsbLockFunction", typeof(setUsbLockFunction));
				_SetDvdLockFunction = (setDvdLockFunction)GetAddress(absLib, "SetDvdLockFunction", typeof(setDvdLockFunction));
				_ChangeCustomLogo = (changeCustomLogo)GetAddress(absLib, "ChangeCustomLogo", typeof(changeCustomLogo));
				_GetPlatformCapability = (getPlatformCapability)GetAddress(absLib, "GetPlatformCapability", typeof(getPlatformCapability));
				_GetUsbLockStatus = (getUsbLockStatus)GetAddress(absLib, "GetUsbLockStatus", typeof(getUsbLockStatus));
				_GetDvdLockStatus = (getDvdLockStatus)GetAddress(absLib, "GetDvdLockStatus", typeof(getDvdLockStatus));
				_ResetBiosSettings = (resetBiosSettings)GetAddress(absLib, "ResetBiosSettings", typeof(resetBiosSettings));
				_SetBiosSetting = (setBiosSetting)GetAddress(absLib, "SetBiosSetting", typeof(setBiosSetting));
				_SetBiosSettingWithCredential = (setBiosSettingWithCredential)GetAddress(absLib, "SetBiosSettingWithCredential", typeof(setBiosSettingWithCredential));
				_SetBiosSettingBuffered = (setBiosSettingBuffered)GetAddress(absLib, "SetBiosSettingBuffered", typeof(setBiosSettingBuffered));
				_GetBiosSettingBuffered = (getBiosSettingBuffered)GetAddress(absLib, "GetBiosSettingBuffered", typeof(getBiosSettingBuffered));
				_ReleaseBiosSettingBuffer = (releaseBiosSettingBuffer)GetAddress(absLib, "ReleaseBiosSettingBuffer", typeof(releaseBiosSettingBuffer));
				_GetBiosSetting = (getBiosSetting)GetAddress(absLib, "GetBiosSetting", typeof(getBiosSetting));
				_ClearAdminPassword = (clearAdminPassword)GetAddress(absLib, "ClearAdminPassword", typeof(clearAdminPassword));
				_GetBiosAdminPasswordStatus = (getBiosAdminPasswordStatus)GetAddress(absLib, "GetBiosAdminPasswordStatus", typeof(getBiosAdminPasswordStatus));
				_GetBiosAdminPasswordSyncStatus = (getBiosAdminPasswordSyncStatus)GetAddress(absLib, "GetBiosAdminPasswordSyncStatus", typeof(getBiosAdminPasswordSyncStatus));
				_GetActMode = (getActMode)GetAddress(absLib, "GetActMode", typeof(getActMode));
				_SetUpdateFwBypassPwdFlag = (setUpdateFwBypassPwdFlag)GetAddress(absLib, "SetUpdateFwBypassPwdFlag", typeof(setUpdateFwBypassPwdFlag));
				_GetActBiosVersionMatchStatus = (getActBiosVersionMatchStatus)GetAddress(absLib, "GetActBiosVersionMatchStatus", typeof(getActBiosVersionMatchStatus));
				_EnrollDevice = (enrollDevice)GetAddress(absLib, "EnrollDevice", typeof(enrollDevice));
				_RevokeEnrollment = (revokeEnrollment)GetAddress(absLib, "RevokeEnrollment", typeof(revokeEnrollment));
				_SignConfigFile = (signConfigFile)GetAddress(absLib, "SignConfigFile", typeof(signConfigFile));
				_CheckMigrationActBiosInterface = (checkMigrationActBiosInterface)GetAddress(absLib, "CheckMigrationActBiosInterface", typeof(checkMigrationActBiosInterface));
				_MigrationActBiosInterface = (migrationActBiosInterface)GetAddress(absLib, "MigrationActBiosInterface", typeof(migrationActBiosInterface));
			}
			else
			{
				// Only a console message is written and no exception is thrown. Every delegate
				// field then stays null, so any later API call on this instance throws
				// NullReferenceException.
				Console.WriteLine("LoadLibrary Fails!");
			}
		}

		/// <summary>
		/// Runs when the garbage collector finalizes the instance and frees the module handle. The
		/// FreeLibrary return value is ignored, including when absLib is zero after a failed load.
		/// </summary>
		~ABSCSWrapper()
		{
			FreeLibrary(absLib);
		}

		/// <summary>
		/// Every delegate uses Cdecl, and string parameters are marshalled as null-terminated
		/// UTF-16 (LPWStr). These signatures must match the native exports exactly, or the stack
		/// and arguments are corrupted.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int absInitialize();
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int absFinalize();
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int createAdminPasswordFile([MarshalAs(UnmanagedType.LPWStr)] string filename, [MarshalAs(UnmanagedType.LPWStr)] string password);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int renewAdminPasswordFile([MarshalAs(UnmanagedType.LPWStr)] string filename, [MarshalAs(UnmanagedType.LPWStr)] string password);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int renewAdminPasswordFileWithSignature([MarshalAs(UnmanagedType.LPWStr)] string filename, [MarshalAs(UnmanagedType.LPWStr)] string password,
			[MarshalAs(UnmanagedType.LPWStr)] string signkey, [MarshalAs(UnmanagedType.LPWStr)] string signature);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int renewAdminPassword([MarshalAs(UnmanagedType.LPWStr)] string currentPassword, [MarshalAs(UnmanagedType.LPWStr)] string newPassword);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int renewAdminPasswordWithSignature([MarshalAs(UnmanagedType.LPWStr)] string currentPassword, [MarshalAs(UnmanagedType.LPWStr)] string newPassword,
			[MarshalAs(UnmanagedType.LPWStr)] string signkey, [MarshalAs(UnmanagedType.LPWStr)] string signature);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int setUsbLockFunction(int lockFunction, [MarshalAs(UnmanagedType.LPWStr)] string password);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int setDvdLockFunction(int lockFunction, [MarshalAs(UnmanagedType.LPWStr)] string password);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int changeCustomLogo([MarshalAs(UnmanagedType.LPWStr)] string bmpFile);
		/// <summary>
		/// Each ref uint passes a pointer to a 32-bit unsigned value that the native side writes.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getPlatformCapability(ref uint interface_revision, ref uint api_lvl);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getUsbLockStatus(ref int usblock_status);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getDvdLockStatus(ref int usblock_status);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int resetBiosSettings([MarshalAs(UnmanagedType.LPWStr)] string pwd);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int setBiosSetting(int type, [MarshalAs(UnmanagedType.LPWStr)] string filter, [MarshalAs(UnmanagedType.LPWStr)] string pwd, [MarshalAs(UnmanagedType.LPWStr)] string ifile);
		/// <summary>
		/// The trailing bool uses default delegate marshalling, which is a 4-byte Win32 BOOL.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int setBiosSettingWithCredential(int type, [MarshalAs(UnmanagedType.LPWStr)] string filter, [MarshalAs(UnmanagedType.LPWStr)] string credential, [MarshalAs(UnmanagedType.LPWStr)] string ifile, bool enforement);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int setBiosSettingBuffered(int type, [MarshalAs(UnmanagedType.LPWStr)] string filter, [MarshalAs(UnmanagedType.LPWStr)] string pwd, [MarshalAs(UnmanagedType.LPWStr)] string ibuf);
		/// <summary>
		/// The ref IntPtr receives a pointer to a buffer allocated on the native side. That pointer
		/// is later handed back through releaseBiosSettingBuffer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getBiosSettingBuffered(int type, [MarshalAs(UnmanagedType.LPWStr)] string filter, [MarshalAs(UnmanagedType.LPWStr)] string pwd, ref IntPtr obuf);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void releaseBiosSettingBuffer(IntPtr buf);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getBiosSetting(int type, [MarshalAs(UnmanagedType.LPWStr)] string filter, [MarshalAs(UnmanagedType.LPWStr)] string pwd, [MarshalAs(UnmanagedType.LPWStr)] string ofile);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int clearAdminPassword([MarshalAs(UnmanagedType.LPWStr)] string CurrentPassword);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getBiosAdminPasswordStatus(ref int usblock_status);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getBiosAdminPasswordSyncStatus([MarshalAs(UnmanagedType.LPWStr)] string pwd, ref int usblock_status);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getActMode(ref int mode);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int setUpdateFwBypassPwdFlag(int flag, [MarshalAs(UnmanagedType.LPWStr)] string password);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int getActBiosVersionMatchStatus(ref int status);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int enrollDevice([MarshalAs(UnmanagedType.LPWStr)] string password, [MarshalAs(UnmanagedType.LPWStr)] string keyfile);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int revokeEnrollment([MarshalAs(UnmanagedType.LPWStr)] string password);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int signConfigFile([MarshalAs(UnmanagedType.LPWStr)] string configFile, [MarshalAs(UnmanagedType.LPWStr)] string privateKey, [MarshalAs(UnmanagedType.LPWStr)] string passphrase, [MarshalAs(UnmanagedType.LPWStr)] string outputFile);
		/// <summary>
		/// The return value is marshalled as a 1-byte bool (I1) rather than the default 4-byte
		/// BOOL. If the signature does not match the native return type, the result is read
		/// wrongly.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		private delegate bool checkMigrationActBiosInterface();
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int migrationActBiosInterface([MarshalAs(UnmanagedType.LPWStr)] string password);

		/// <summary>
		/// All fields start as null and are assigned only in the constructor, and only when the
		/// module loaded.
		/// </summary>
		private absInitialize _AbsInitialize = null;
		private absFinalize _AbsFinalize = null;
		private createAdminPasswordFile _CreateAdminPasswordFile = null;
		private renewAdminPasswordFile _RenewAdminPasswordFile = null;
		private renewAdminPasswordFileWithSignature _RenewAdminPasswordFileWithSignature = null;
		private renewAdminPassword _RenewAdminPassword = null;
		private renewAdminPasswordWithSignature _RenewAdminPasswordWithSignature = null;
		private setUsbLockFunction _SetUsbLockFunction = null;
		private setDvdLockFunction _SetDvdLockFunction = null;
		private changeCustomLogo _ChangeCustomLogo = null;
		private getPlatformCapability _GetPlatformCapability = null;
		private getUsbLockStatus _GetUsbLockStatus = null;
		private getDvdLockStatus _GetDvdLockStatus = null;
		private resetBiosSettings _ResetBiosSettings = null;
		private setBiosSetting _SetBiosSetting = null;
		private setBiosSettingWithCredential _SetBiosSettingWithCredential = null;
		private setBiosSettingBuffered _SetBiosSettingBuffered = null;
		private getBiosSettingBuffered _GetBiosSettingBuffered = null;
		private releaseBiosSettingBuffer _ReleaseBiosSettingBuffer = null;
		private getBiosSetting _GetBiosSetting = null;
		private clearAdminPassword _ClearAdminPassword = null;
		private getBiosAdminPasswordStatus _GetBiosAdminPasswordStatus = null;
		private getBiosAdminPasswordSyncStatus _GetBiosAdminPasswordSyncStatus = null;
		private getActMode _GetActMode = null;
		private setUpdateFwBypassPwdFlag _SetUpdateFwBypassPwdFlag = null;
		private getActBiosVersionMatchStatus _GetActBiosVersionMatchStatus = null;
		private enrollDevice _EnrollDevice = null;
		private revokeEnrollment _RevokeEnrollment = null;
		private signConfigFile _SignConfigFile = null;
		private checkMigrationActBiosInterface _CheckMigrationActBiosInterface = null;
		private migrationActBiosInterface _MigrationActBiosInterface = null;


		// lock type
		public enum USBLOCK
		{
			/// <summary>
			/// Values run from 0 to 5 in declaration order. The USB setters pass 0, 1 and 2 from
			/// the first three members. The DVD setters use DVDLOCK instead, whose members are 0, 1
			/// and 2.
			/// </summary>
			USB_ENABLE_STORAGE,
			USB_READ_ONLY,
			USB_PERIPHERAL_ONLY,
			DVD_ENABLE_DVD,
			DVD_READ_ONLY,
			DVD_DISABLE
		};

		/// <summary>
		/// DVD_ENABLE_DVD is 0, DVD_READ_ONLY is 1 and DVD_DISABLE is 2. These are the integers
		/// passed to the DVD lock export.
		/// </summary>
		public enum DVDLOCK
		{
			DVD_ENABLE_DVD,
			DVD_READ_ONLY,
			DVD_DISABLE
		};

		//
		// Regular API
		//
		public int AbsInitialize()
		{
			// The -1 seed is always overwritten by the native return value, which is passed back
			// unchanged. The same pattern is used throughout the class.
			int res = -1;
			res = _AbsInitialize();
			return res;
		}
		public int AbsFinalize()
		{
			int res = -1;
			res = _AbsFinalize();
			return res;
		}

		/// <summary>
		/// Both strings go to the native side as UTF-16 pointers. A null argument arrives there as
		/// a null pointer.
		/// </summary>
		public int CreateAdminPasswordFile(String filename, String password)
		{
			int res = -1;
			res = _CreateAdminPasswordFile(filename, password);
			return res;
		}
        /// <summary>
        /// Passes a null file name, so the native side receives a null pointer in place of a path.
        /// </summary>
        public int MdmCreateAdminPasswordFile(String password)
        {
            int res = -1;
            res = _CreateAdminPasswordFile(null, password);
            return res;
        }

        public int RenewAdminPasswordFile(String filename, String password)
		{
			int res = -1;
			res = _RenewAdminPasswordFile(filename, password);
			return res;
		}

		/// <summary>
		/// The second native argument is fixed to an empty string, not null, and the caller's
		/// signature goes in fourth position.
		/// </summary>
		public int RenewAdminPasswordFile(String OldPasswordOrFilePath, String password, String signature)
		{
			int res = -1;
			res = _RenewAdminPasswordFileWithSignature(OldPasswordOrFilePath, password, "", signature);
            return res;
		}

        public int RenewAdminPassword(String currentPassword, String newPassword)
		{
			int res = -1;
			res = _RenewAdminPassword(currentPassword, newPassword);
			return res;
		}

		/// <summary>
		/// Like the file-based overload above, this passes an empty string as the third native
		/// argument.
		/// </summary>
		public int RenewAdminPassword(String currentPassword, String password, String signature)
		{
			int res = -1;
			res = _RenewAdminPasswordWithSignature(currentPassword, password, "", signature);
            return res;
		}

        /// <summary>
        /// Sends a null file name with the new password to the file-renewal export.
        /// </summary>
        public int MdmRenewAdminPasswordFile(String password){
            int res = -1;
            res = _RenewAdminPasswordFile(null, password);
            return res;
        }

        /// <summary>
        /// Takes a different route from the one-argument overload: it clears with the old password,
        /// then creates a new file with a null name. The result of ClearAdminPassword is discarded,
        /// so creation is attempted even when clearing returns nonzero. Only the creation result is
        /// returned.
        /// </summary>
        public int MdmRenewAdminPasswordFile(String old_password, String password){
            int res = -1;
            ClearAdminPassword(old_password);
            res = MdmCreateAdminPasswordFile(password);
            return res;
        }

        /// <summary>
        /// Passes USBLOCK.USB_ENABLE_STORAGE, which is 0, as the lock function code.
        /// </summary>
        public int SetUsbEnableStorage(String password)
		{
			int res = -1;
			res = _SetUsbLockFunction((int)USBLOCK.USB_ENABLE_STORAGE, password);
			return res;
		}

        /// <summary>
        /// Same code 0 as above, with a null password pointer.
        /// </summary>
        public int MdmSetUsbEnableStorage()
        {
            int res = -1;
            res = _SetUsbLockFunction((int)USBLOCK.USB_ENABLE_STORAGE, null);
            return res;
        }

        /// <summary>
        /// Passes 1 (USB_READ_ONLY) as the lock function code.
        /// </summary>
        public int SetUsbReadOnly(String password)
		{
			int res = -1;
			res = _SetUsbLockFunction((int)USBLOCK.USB_READ_ONLY, password);
			return res;
		}

        public int MdmSetUsbReadOnly()
        {
            int res = -1;
            res = _SetUsbLockFunction((int)USBLOCK.USB_READ_ONLY, null);
            return res;
        }

        /// <summary>
        /// Passes 2 (USB_PERIPHERAL_ONLY) as the lock function code.
        /// </summary>
        public int SetPeripheralOnly(String password)
		{
			int res = -1;
			res = _SetUsbLockFunction((int)USBLOCK.USB_PERIPHERAL_ONLY, password);
			return res;
		}

        public int MdmSetPeripheralOnly()
        {
            int res = -1;
            res = _SetUsbLockFunction((int)USBLOCK.USB_PERIPHERAL_ONLY, null);
            return res;
        }

        /// <summary>
        /// Passes DVDLOCK.DVD_ENABLE_DVD, which is 0, to the DVD export.
        /// </summary>
        public int SetDvdEnableDvd(String password)
		{
			int res = -1;
			res = _SetDvdLockFunction((int)DVDLOCK.DVD_ENABLE_DVD, password);
			return res;
		}

        public int MdmSetDvdEnableDvd()
        {
            int res = -1;
            res = _SetDvdLockFunction((int)DVDLOCK.DVD_ENABLE_DVD, null);
            return res;
        }

        /// <summary>
        /// Passes 1 (DVD_READ_ONLY) to the DVD export.
        /// </summary>
        public int SetDvdReadOnly(String password)
		{
			int res = -1;
			res = _SetDvdLockFunction((int)DVDLOCK.DVD_READ_ONLY, password);
			return res;
		}

        public int MdmSetDvdReadOnly()
        {
            int res = -1;
            res = _SetDvdLockFunction((int)DVDLOCK.DVD_READ_ONLY, null);
            return res;
        }

        /// <summary>
        /// Passes 2 (DVD_DISABLE) to the DVD export.
        /// </summary>
        public int SetDvdDisable(String password)
		{
			int res = -1;
			res = _SetDvdLockFunction((int)DVDLOCK.DVD_DISABLE, password);
			return res;
		}

        public int MdmSetDvdDisable()
        {
            int res = -1;
            res = _SetDvdLockFunction((int)DVDLOCK.DVD_DISABLE, null);
            return res;
        }

        public int ChangeCustomLogo(String bmpFile)
		{
			int res = -1;
			res = _ChangeCustomLogo(bmpFile);
			return res;
		}

        /// <summary>
        /// Makes the same call as ChangeCustomLogo, with no password argument in either form.
        /// </summary>
        public int MdmChangeCustomLogo(String bmpFile)
        {
            int res = -1;
            res = _ChangeCustomLogo(bmpFile);
            return res;
        }

        /// <summary>
        /// Uses zero-initialised locals, then copies them out after the call. Both ref arguments
        /// are overwritten even when the native call fails, and they read 0 if the native side did
        /// not write them.
        /// </summary>
        public int GetPlatformCapability(ref uint interface_revision, ref uint api_lvl)
		{
			int res = -1;
			uint Api1 = 0;
			uint Api2 = 0;
			res = _GetPlatformCapability(ref Api1, ref Api2);
			interface_revision = Api1;
			api_lvl = Api2;

			return res;
		}

        public int MdmGetPlatformCapability(ref uint interface_revision, ref uint api_lvl)
        {
            int res = -1;
            uint Api1 = 0;
            uint Api2 = 0;
            res = _GetPlatformCapability(ref Api1, ref Api2);
            interface_revision = Api1;
            api_lvl = Api2;

            return res;
        }

        /// <summary>
        /// The local is seeded with -1 and copied to lockstatus whatever the return code. A caller
        /// therefore sees -1 if the native side left the value untouched.
        /// </summary>
        public int GetUsbLockStatus(ref int lockstatus)
        {
            int res = -1;
			int usblockstatus = -1;
			res = _GetUsbLockStatus(ref usblockstatus);
			lockstatus = usblockstatus;
			return res;
		}

		/// <summary>
		/// Follows the same -1 seed-and-copy rule as GetUsbLockStatus.
		/// </summary>
		public int GetDvdLockStatus(ref int lockstatus)
		{
			int res = -1;
			int dvdlockstatus = -1;
			res = _GetDvdLockStatus(ref dvdlockstatus);
			lockstatus = dvdlockstatus;
			return res;
		}


		/// <summary>
		/// Seeds status with -1 and always copies it out, so the return code tells whether the
		/// value is meaningful.
		/// </summary>
		public int GetBiosAdminPasswordStatus(ref int status)
		{
			int res = -1;

			int tmp = -1;
			res = _GetBiosAdminPasswordStatus(ref tmp);
			status = tmp;

			return res;
		}

		/// <summary>
		/// The password is passed as given, and a null becomes a null pointer. The output follows
		/// the same -1 seed rule.
		/// </summary>
		public int GetBiosAdminPasswordSyncStatus(String pwd, ref int status)
		{
			int res = -1;

			int tmp = -1;
			res = _GetBiosAdminPasswordSyncStatus(pwd, ref tmp);
			status = tmp;
			return res;

		}
		/// <summary>
		/// The mode is read through this same export by ClearAdminPassword, which compares it with
		/// 3.
		/// </summary>
		public int GetActMode(ref int mode)
		{
			int res = -1;

			int tmp = -1;
			res = _GetActMode(ref tmp);
			mode = tmp;
			return res;
		}

		public int GetActBiosVersionMatchStatus(ref int status)
		{
			int res = -1;

			int tmp = -1;
			res = _GetActBiosVersionMatchStatus(ref tmp);
			status = tmp;
			return res;
		}

        /// <summary>
        /// The flag integer goes through unchanged with a null password pointer.
        /// </summary>
        public int MdmSetUpdateFwBypassPwdFlag(int flag)
        {
            int res = -1;
            res = _SetUpdateFwBypassPwdFlag(flag, null);
            return res;
        }
        public int SetUpdateFwBypassPwdFlag(int flag, String password)
        {
            int res = -1;
            res = _SetUpdateFwBypassPwdFlag(flag, password);
            return res;
        }

		/// <summary>
		/// A null pwd reaches the native side as a null pointer, which is exactly what
		/// MdmResetBiosSettings sends.
		/// </summary>
		public int ResetBiosSettings(String pwd)
		{
			int res = -1;
			res = _ResetBiosSettings(pwd);
			return res;
		}

        public int MdmResetBiosSettings()
        {
            int res = -1;
            res = _ResetBiosSettings(null);
            return res;
        }

        /// <summary>
        /// The type, filter and file name are forwarded unchanged. The higher-level helpers in this
        /// class always use type 2 with the buffered form instead.
        /// </summary>
        public int SetBiosSetting(int type, String filter, String pwd, String ifile)
		{
			int res = -1;
			res = _SetBiosSetting(type, filter, pwd, ifile);
			return res;
		}

        public int MdmSetBiosSetting(int type, String filter, String ifile)
        {
            int res = -1;
            res = _SetBiosSetting(type, filter, null, ifile);
            return res;
        }

        /// <summary>
        /// The final enforcement argument is always false from this wrapper.
        /// </summary>
        public int SetBiosSettingWithCredential(int type, String filter, String credential, String ifile)
		{
			int res = -1;
			res = _SetBiosSettingWithCredential(type, filter, credential, ifile, false);
			return res;
		}

		/// <summary>
		/// The whole setting text in ibuf is passed as one UTF-16 string.
		/// </summary>
		public int SetBiosSettingBuffered(int type, String filter, String pwd, String ibuf)
		{
			int res = -1;
			res = _SetBiosSettingBuffered(type, filter, pwd, ibuf);
			return res;
        }

        public int MdmSetBiosSettingBuffered(int type, String filter, String ibuf)
        {
            int res = -1;
            res = _SetBiosSettingBuffered(type, filter, null, ibuf);
            return res;
        }

        /// <summary>
        /// obuf receives a native-allocated pointer, or IntPtr.Zero if nothing was written. The
        /// caller owns it and must pass a non-zero result to ReleaseBiosSettingBuffer exactly once.
        /// </summary>
        public int GetBiosSettingBuffered(int type, String filter, String pwd, ref IntPtr obuf)
		{
			int res = -1;
			IntPtr buf = IntPtr.Zero;
			res = _GetBiosSettingBuffered(type, filter, pwd, ref buf);
			obuf = buf;
			return res;
        }

        public int MdmGetBiosSettingBuffered(int type, String filter, ref IntPtr obuf)
        {
            int res = -1;
            IntPtr buf = IntPtr.Zero;
            res = _GetBiosSettingBuffered(type, filter, null, ref buf);
            obuf = buf;
            return res;
        }

		/// <summary>
		/// Copies the native buffer into a managed string and then releases the buffer, so the
		/// caller never holds the pointer. PtrToStringAuto reads a null-terminated UTF-16 string on
		/// Windows and returns null for IntPtr.Zero. In that case sbuf becomes null, the case
		/// GetBiosItem checks for. The release is called whether or not a buffer came back.
		/// </summary>
		public int GetBiosSettingBufferedString(int type, String filter, String pwd, ref String sbuf)
		{
			int res = -1;
			String tmp = "";
			IntPtr buf = IntPtr.Zero;

			res = GetBiosSettingBuffered(type, filter, pwd, ref buf);
			tmp = Marshal.PtrToStringAuto(buf);
			ReleaseBiosSettingBuffer(buf);
			sbuf = tmp;
			return res;
        }
        /// <summary>
        /// Same copy-then-release sequence, with a null password.
        /// </summary>
        public int MdmGetBiosSettingBufferedString(int type, String filter, ref String sbuf)
        {
            int res = -1;
            String tmp = "";
            IntPtr buf = IntPtr.Zero;

            res = GetBiosSettingBuffered(type, filter, null, ref buf);
            tmp = Marshal.PtrToStringAuto(buf);
            ReleaseBiosSettingBuffer(buf);
            sbuf = tmp;
            return res;
        }

        /// <summary>
        /// Releases a buffer from GetBiosSettingBuffered. The string helpers already call this, so
        /// their callers must not release again.
        /// </summary>
        public void ReleaseBiosSettingBuffer(IntPtr buf)
		{
			_ReleaseBiosSettingBuffer(buf);
		}
        public void MdmReleaseBiosSettingBuffer(IntPtr buf)
        {
            _ReleaseBiosSettingBuffer(buf);
        }

        public int GetBiosSetting(int type, String filter, String pwd, String ofile)
		{
			int res = -1;

			res = _GetBiosSetting(type, filter, pwd, ofile);

			return res;
        }

        public int MdmGetBiosSetting(int type, String filter, String ofile)
        {
            int res = -1;

            res = _GetBiosSetting(type, filter, null, ofile);

            return res;
        }

        /// <summary>
        /// Reads the ACT mode first and returns that call's code if it is nonzero. When the mode
        /// equals 3, the enrollment is revoked with the same password before clearing, and a
        /// nonzero revoke result stops the sequence. Zero is treated as success at each step.
        /// </summary>
        public int ClearAdminPassword(String CurrentPassword)
		{
			int res = -1;
			int tmp_mode = -1;
			res = _GetActMode(ref tmp_mode);
			if (res != 0)
			{
				return res;
			}

			if (tmp_mode == 3)
			{
				res = _RevokeEnrollment(CurrentPassword);
				if (res != 0)
				{
					return res;
				}
			}

			res = _ClearAdminPassword(CurrentPassword);

			return res;
        }
        /// <summary>
        /// Unlike ClearAdminPassword, this skips the mode check and revocation and calls the clear
        /// export directly with a null password.
        /// </summary>
        public int MdmClearAdminPassword()
        {
            int res = -1;
            res = _ClearAdminPassword(null);

            return res;
        }

		public int GetBiosItem(String filter, String password, ref String current_setting)
		{
			String buf = "";
			int res = GetBiosSettingBufferedString(2, filter, password, ref buf);
			if (buf == null)
				return res;
			// Splits on "\n" only. A "\r" left at line ends does not affect the match, because it
			// follows the closing quote.
			var splited_buf = buf.Split(new[] { "\n" }, StringSplitOptions.None);
			for (int i = 0; i < splited_buf.Length; ++i)
			{
				if (splited_buf[i].Contains("@current"))
				{
					// Requires exactly one space on each side of the colon and a value made of
					// word characters only. For example, "@current" : "Enabled" captures Enabled.
					// If the line is spaced differently or the value contains a hyphen or space,
					// Match fails and Groups[1].Value is the empty string.
					String pattern = @"\""@current\"" : \""(\w+)\""";
					System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(pattern);
					System.Text.RegularExpressions.Match mt = rg.Match(splited_buf[i]);
					current_setting = mt.Groups[1].Value;
					// Only the first line containing "@current" is examined, even if it fails the
					// pattern.
					break;
				}
			}
			return res;
		}

		public int SetBiosItem(String filter, String password, String setting)
		{
			// The string is used as a Regex replacement pattern, so a "$" in setting is read as a
			// substitution token rather than literal text.
			String current_setting = String.Format("\"@current\" : \"{0}\"", setting);
			String buf = "";
			int res = GetBiosSettingBufferedString(2, filter, password, ref buf);
			if (buf == null)
				return res;

			var splited_buf = buf.Split(new[] { "\n" }, StringSplitOptions.None);
			for (int i = 0; i < splited_buf.Length; ++i)
			{
				if (splited_buf[i].Contains("@current"))
				{
					String pattern = @"\""@current\"" : \""(\w+)\""";
					System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(pattern);
					// Replace rewrites every match on that one line. If the pattern does not
					// match, the line is left as it was and the buffer is written back unchanged.
					splited_buf[i] = rg.Replace(splited_buf[i], current_setting);
					break;
				}
			}

			// Rejoining with "\n" reverses the split, so every other line keeps its original text.
			buf = String.Join("\n", splited_buf);
			res = SetBiosSettingBuffered(2, filter, password, buf);

			return res;
		}

		/// <summary>
		/// Same parsing as GetBiosItem, but the read uses a null password.
		/// </summary>
		public int MdmGetBiosItem(String filter, ref String current_setting)
		{
			String buf = "";
			int res = MdmGetBiosSettingBufferedString(2, filter, ref buf);
			if (buf == null)
				return res;
			var splited_buf = buf.Split(new[] { "\n" }, StringSplitOptions.None);
			for (int i = 0; i < splited_buf.Length; ++i)
			{
				if (splited_buf[i].Contains("@current"))
				{
					String pattern = @"\""@current\"" : \""(\w+)\""";
					System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(pattern);
					System.Text.RegularExpressions.Match mt = rg.Match(splited_buf[i]);
					current_setting = mt.Groups[1].Value;
					break;
				}
			}
			return res;
		}

		/// <summary>
		/// Same read-modify-write as SetBiosItem, with both the read and the write using a null
		/// password.
		/// </summary>
		public int MdmSetBiosItem(String filter, String setting)
		{
			String current_setting = String.Format("\"@current\" : \"{0}\"", setting);
			String buf = "";
			int res = MdmGetBiosSettingBufferedString(2, filter, ref buf);
			if (buf == null)
				return res;

			var splited_buf = buf.Split(new[] { "\n" }, StringSplitOptions.None);
			for (int i = 0; i < splited_buf.Length; ++i)
			{
				if (splited_buf[i].Contains("@current"))
				{
					String pattern = @"\""@current\"" : \""(\w+)\""";
					System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(pattern);
					splited_buf[i] = rg.Replace(splited_buf[i], current_setting);
					break;
				}
			}

			buf = String.Join("\n", splited_buf);
			res = MdmSetBiosSettingBuffered(2, filter, buf);

			return res;
		}


		/// <summary>
		/// Both strings are forwarded as UTF-16 pointers. ClearAdminPassword uses the matching
		/// revoke export when the ACT mode is 3.
		/// </summary>
		public int EnrollDevice(String password, String keyfile)
		{
			int res = -1;
			res = _EnrollDevice(password, keyfile);
			return res;
		}

		public int RevokeEnrollment(String password)
		{
			int res = -1;
			res = _RevokeEnrollment(password);
			return res;
		}

		/// <summary>
		/// All four strings are forwarded unchanged, and the native return code is passed back.
		/// </summary>
		public int SignConfigFile(String configFile, String privateKey, String passphrase, String outputFile)
		{
			int res = -1;
			res = _SignConfigFile(configFile, privateKey, passphrase, outputFile);
			return res;
		}


		/// <summary>
		/// The bool comes from a 1-byte native return, as declared on the delegate.
		/// </summary>
		public bool CheckMigrationActBiosInterface()
		{
			bool res = false;

			res = _CheckMigrationActBiosInterface();

			return res;
		}

		public int MigrationActBiosInterface(String password)
		{
			int res = -1;

			res = _MigrationActBiosInterface(password);

			return res;
		}
	}
}
