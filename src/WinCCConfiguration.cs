using System;
using System.Reflection ;


namespace Siemens.Welrator.Hmi.Utah
{
	internal static class WinCCConfiguration
	{
		public const string VersionTypeWinCCFlexible = "V";
		private const string versionIndependentName = "WELRATOR WinCC flexible"; 
		#region RegistryKeys
		private const string registryKeyNameWinCCFlexible = "WinCC flexible 2008";
		private const string registryKeyNameWinCCFlexibleVersionIndependent = "WELRATOR WinCC flexible";
		private const string registryKeyNameWinCCFlexibleMicro = "WinCC flexible 2008 Micro";

		private const string copyRight = "Copyright © 2004-2011, Example Automation Corp. All rights reserved.";


		/// <summary>
		/// S7 Registry Keys
		/// </summary>
		private const string registryKeyAutSW = "AutSW";
		private const string nameOfCacheFolder = "Caches"; 
		/// <summary>
		/// Registry Keys for STEP7
		/// </summary>
		private const string step7SubKey = "STEP7";
		private const string step7VersionEntry = "STEP7_Version";
		private static string registrySiemensFolder = @"SOFTWARE\SIEMENS";
		public const string RegProductDefaultVersion = "V1.4";


		//////////////////////////////////////////////////////////////////////////
		// Registry fuer die Sprache

		/// <summary>
		/// Registrykey holding all the languagesettings.
		/// </summary>
		public static string RegKeyCurrentUserLanguageSettings = RegistryKeyPathWinCCFlexibleVersionIndependent + @"\" + "1.4" + @"\" + "LanguageSettings";
		/// <summary>
		/// Registryvalue holding the userdefined language.
		/// </summary>
		public static string RegValCurrentUserLanguage = "UserDefinedLanguage";
		/// <summary>
		/// Registryvalue holding the userdefined language (STEP7 Integration).
		/// </summary>
		public static string RegValCurrentUserLanguageStep7Integrated = "UserDefinedLanguageStep7Integrated";
		/// <summary>
		/// Registryvalue holding explicit setting for running standalone.
		/// </summary>
		public static string RegValCurrentUserExplicitSetLanguageStandAlone = "UserExplicitSetLanguageStandalone";
		/// <summary>
		/// Registryvalue holding the last used edition.
		/// </summary>
		public static string RegValCurrentUserLastEdition = "LastEdition";
		/// <summary>
		/// Registrykey holding the language information stored in application configuration.
		/// </summary>
		public static string RegKeyLocalMachineWinCCflexible2007 = RegistryKeyPathWinCCFlexibleAutSW;
		/// <summary>
		/// Registryvalue holding the installed languages.
		/// </summary>
		public static string RegValLocalMachineInstalledLanguages = "InstalledLanguages";
		/// <summary>
		/// Registryvalue holding the start language.
		/// </summary>
		public static string RegValLocalMachineStartLanguage = "StartLanguage";
		/// <summary>
		/// Registryvalue holding the edition selection (advanced/high performance).
		/// </summary>
		public static string RegValLocalMachineEdition = "EditionSelection";
		/// <summary>
		/// Registryvalue holding the installation status.
		/// </summary>
		public static string RegValLocalMachineInstallationStatus = "InstallationStatus";
		/// <summary>
		/// Registryvalue holding the status of the installation of the online help.
		/// </summary>
		public static string RegValLocalMachineOnlineHelpInstallationStatus = "Help";
		/// <summary>
		/// Registryvalue holding the status of the installation of ProAgent.
		/// </summary>
		public static string RegValLocalMachineProAgentInstallationStatus = "ProAgent";

		public static string ProAgentDisplayName = "ProAgent";

        #endregion // RegistryKeys

        #region Trace Keys

		/// <summary>
		/// Example: with the vendor folder @"SOFTWARE\SIEMENS" this yields
		/// @"SOFTWARE\SIEMENS\WELRATOR WinCC flexible\1.4\Trace".
		/// </summary>
		private static string regKeyTraceRegistryPath = RegistryKeyPathWinCCFlexibleVersionIndependent + @"\" + "1.4" + @"\" + "Trace";
		/// <summary>
		/// Child key of the trace path above; both must stay in step if either prefix changes.
		/// </summary>
		private static string regKeyAssembliesRegistryPath = RegistryKeyPathWinCCFlexibleVersionIndependent + @"\" + "1.4" + @"\" + "Trace" + @"\" + "Assemblies";
		#endregion

		#region AppSettings Key
		/// <summary>
		/// Parent of the LanguageSettings and Trace keys, so renaming it moves all three.
		/// </summary>
		private static string regKey_UtahProgramRegistryPath = RegistryKeyPathWinCCFlexibleVersionIndependent + @"\" + "1.4";
        #endregion

		/// <summary>
		/// Static fields initialize in textual order, so every path built from
		/// RegistryKeyPathWinCCFlexibleVersionIndependent works only because that property reads
		/// registrySiemensFolder, which is declared above; moving that field below them would yield
		/// paths starting with a null segment.
		/// </summary>
		private static System.Reflection.AssemblyProductAttribute product = (System.Reflection.AssemblyProductAttribute)GetAssemblyAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyProductAttribute));
		private static string winCCFlexibleCurrentVersion = null;

		/// <summary>
		/// Runs after all static field initializers, so product is already set here.
		/// </summary>
		static WinCCConfiguration()
		{
			winCCFlexibleCurrentVersion = product.Product;
		}

		/// <summary>
		/// Returns the first attribute assignable to attrType, subclasses included, or null when
		/// none matches; inherited attributes are not searched.
		/// </summary>
		private static object GetAssemblyAttribute(System.Reflection.Assembly assembly, System.Type attrType)
		{
			foreach (object curAttr in assembly.GetCustomAttributes(false))
			{
				if (attrType.IsAssignableFrom(curAttr.GetType()))
				{
					return curAttr;
				}
			}
			return null;
		}

        #region Public properties
        /// <summary>
        /// Gets the copyright information for the WinCC flexible software.
        /// </summary>
        public static string CopyRight
        {
            get { return copyRight; }
        }

        public static string VersionIndependentName
        {
            get { return versionIndependentName; }
        }

        /// <summary>
        /// Null only if the product attribute had a null product; otherwise fixed for the process
        /// lifetime.
        /// </summary>
        public static string WinCCFlexibleCurrentVersion
        {
            get { return winCCFlexibleCurrentVersion; }
        }

		public static string RegistryKeyNameWinCCFlexible
		{
			get { return registryKeyNameWinCCFlexible; }
		}

		public static string RegistryKeyNameWinCCFlexibleMicro
		{
			get { return registryKeyNameWinCCFlexibleMicro; }
		}


		/// <summary>
		/// The registry vendor folder.
		/// </summary>
		public static string RegistrySiemensFolder
		{
			get { return registrySiemensFolder; }
		}

		/// <summary>
		/// The registry path WinCC flexible under AutSW folder.
		/// </summary>
		public static string RegistryKeyPathWinCCFlexibleAutSW
		{
			// Example: @"SOFTWARE\SIEMENS\AutSW\WinCC flexible 2008".
			get { return registrySiemensFolder + @"\" + registryKeyAutSW + @"\" + registryKeyNameWinCCFlexible; }
		}


		/// <summary>
		/// The registry path to the AutSW folder.
		/// </summary>
		public static string RegistryKeyPathAutSW
		{
			get { return registrySiemensFolder + @"\" + registryKeyAutSW; }
		}


		/// <summary>
		/// The registry path to the WinCC flexible version-independent folder.
		/// </summary>
		public static string RegistryKeyPathWinCCFlexibleVersionIndependent
		{
			// Example: @"SOFTWARE\SIEMENS\WELRATOR WinCC flexible"; the static paths above are
			// snapshots of this value taken once at type init.
			get { return registrySiemensFolder + @"\" + registryKeyNameWinCCFlexibleVersionIndependent; }

		}

		/// <summary>
		/// The registry path WinCC flexible.
		/// </summary>
		public static string RegistryKeyPathWinCCFlexible
		{
			get { return registrySiemensFolder + @"\" + registryKeyNameWinCCFlexible; }
		}


		/// <summary>
		/// The registry path Step 7.
		/// </summary>
		public static string RegistryKeyPathStep7
		{
			// Example: @"SOFTWARE\SIEMENS\STEP7"; the version value is read under this key by
			// name, see RegistryEntryStep7Version.
			get { return registrySiemensFolder + @"\" + step7SubKey; }
		}


		/// <summary>
		/// The registry path Step 7 version. (In the registry path Step 7 folder.)
		/// </summary>
		public static string RegistryEntryStep7Version
		{
			get { return step7VersionEntry; }
		}


		/// <summary>
		/// The 'caches' sub-folder.
		/// </summary>
		public static string SubFolderCaches
		{
			get { return nameOfCacheFolder; }
		}

		/// <summary>
		/// Registrykey holding the trace settings.
		/// </summary>
		public static string RegKeyTraceRegistryPath
		{
			get { return regKeyTraceRegistryPath; }
		}

		/// <summary>
		/// Registrykey holding the trace assemblies settings.
		/// </summary>
		public static string RegKeyAssembliesRegistryPath
		{
			get { return regKeyAssembliesRegistryPath; }
		}

		/// <summary>
		/// The registry path key to store informations used with the Utah programm.
		/// </summary>
		public static string RegKey_UtahProgramRegistryPath
		{
			get { return regKey_UtahProgramRegistryPath; }
		}

		/// <summary>
		/// app.config key to specify the edition - standard or professional
		/// </summary>
		public static string AppSettingKey_Edition
		{
			get { return "Edition"; }
		}
		/// <summary>
		/// app.config key to enable / disable the garbage collector test in the about box
		/// </summary>
		public static string AppSettingKey_AllowHmiGarbageCollectorTest
		{
			get { return "AllowHmiGarbageCollectorTest"; }
		}

		/// <summary>
		/// app.config key to specify the save on demand threshold if used as stand alone version
		/// </summary>
		public static string AppSettingKey_ES2RT_SaveOnDemandThreshold
		{
			get { return "ES2RT_SaveOnDemandThreshold"; }
		}

		public static string AppSettingKey_CBA_ComMerger
		{
			get { return "CBA.ComMerger"; }
		}
		/// <summary>
		/// app.config key to enable / disable the wpf object explorer
		/// </summary>
		public static string AppSettingKey_AllowHmiObjectExplorer
		{
			get { return "AllowHmiObjectExplorer"; }
		}

		/// <summary>
		/// app.config key to enable / disable the dao dump wrappers
		/// </summary>
		public static string AppSettingKey_AllowHmiDataAccessDump
		{
			get { return "AllowHmiDataAccessDump"; }
		}
		/// <summary>
		/// app.config key to enable / disable the dumping of all  objects
		/// </summary>
		public static string AppSettingKey_HmiDataAccess_DumpObjects
		{
			get { return "HmiDataAccess.DumpObjects"; }
		}
		/// <summary>
		/// app.config key to enable / disable the dumping of currently loaded CON files
		/// </summary>
		public static string AppSettingKey_HmiDataAccess_DumpLoadedCons
		{
			get { return "HmiDataAccess.DumpLoadedCons"; }
		}
		/// <summary>
		/// app.config key to enable / disable the dumping of the results of all ODBC-Queries
		/// </summary>
		public static string AppSettingKey_HmiDataAccess_DumpQueryResults
		{
			get { return "HmiDataAccess.DumpQueryResults"; }
		}
		/// <summary>
		/// app.config key to enable / disable the dumping of all HMIObjectCollections
		/// </summary>
		public static string AppSettingKey_AllowHmiObjectCollectionDump
		{
			get { return "AllowHmiObjectCollectionDump"; }
		}
		/// <summary>
		/// app.config key to enable / disable the dumping of all registered EventListeners managed by the HMIEventMulticaster class
		/// </summary>
		public static string AppSettingKey_AllowEventMulticasterDump
		{
			get { return "AllowEventMulticasterDump"; }
		}
		/// <summary>
		/// app.config key to enable / disable the dumping of all registered EventListeners managed by the EventMulticaster class
		/// </summary>
		public static string AppSettingKey_EventMulticaster_DumpListeners
		{
			get { return "EventMulticaster.DumpListeners"; }
		}

		/// <summary>
		/// app.config key to set the Background Compile event interval in delta steps
		/// </summary>
		public static string AppSettingKey_BackgroundCompile_DeltaSteps
		{
			get { return "BackgroundCompile_DeltaSteps"; }
		}

		/// <summary>
		/// Boolean flag to en- resp. disable Startup Configuration
		/// </summary>
		public static string AppSettingKey_EnableSmartStart
		{
			get { return "EnableSmartStart"; }
		}

		public static string AppSettingKey_EnableSimotionTOExtender
		{
			get { return "EnableSimotionTOExtender"; }
		}

		public static string AppSettingKey_EnableChangeLogSilent
		{
			// The key text carries a "Key" prefix that the property name lacks; config files must
			// use the returned text.
			get { return "KeyEnableChangeLogSilent"; }
		}

		public static string AppSettingKey_GMFP2
		{
			get
			{
				return "GMFP2"; 
			}
		}

		/// <summary>
		/// Boolean flag to enable / disable the loop breaker logic.
		/// </summary>
		public static string AppSettingKey_LoopBreakerEnabled
		{
			get
			{
				return "LoopBreakerEnabled";
			}
		}

		/// <summary>
		/// Boolean flag to enable / disable the duplication of existing bitmap objects with a new name.
		/// </summary>
		public static string AppSettingKey_BitmapDuplication
		{
			get
			{
				return "BitmapDuplication";
			}
		}

		/// <summary>
		/// Boolean flag to enable / disable the enforcement of the smallest / simplest pixel format for new bitmaps.
		/// </summary>
		public static string AppSettingKey_DisableBitmapsToSmallestPixelFormat
		{
			get
			{
				return "DisableBitmapsToSmallestPixelFormat";
			}
		}

		/// <summary>
		/// Boolean flag to enable / disable the imageMaxSizeMode of new images.
        /// Note: Setting switch to false, force the imageMaxSizeMode of new images to false!
		/// </summary>
		public static string AppSettingKey_NewImageMaxSizeMode
		{
			get
			{
				return "NewImageMaxSizeMode";
			}
		}

		#endregion
	}

}
