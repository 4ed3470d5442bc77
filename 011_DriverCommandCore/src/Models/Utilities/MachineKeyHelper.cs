/*
 * Records, reads and deletes the names of RSA key containers in the machine key store for the
 * current user name and a key version. SaveMachineKey derives container names from the user name,
 * adding a suffix for any non-zero version. It gets each name's UniqueKeyContainerName through
 * CspKeyContainerInfo and stores it, together with the version, in the RSA key detail repository.
 * GetMachineKey and GetMachineKeyVerion read those records back and take the first non-null match.
 * DeleteMachineKey rebuilds the same names and removes the user's container and a temporary one
 * through RSAKeyContainer. All calls share one static repository instance.
 */
using DalneLia.Security.Cryptography;
using DriverCommand.Core.Models.Repository;
using NLog;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace DriverCommand.Core.Models.Utilities
{
    public static class MachineKeyHelper
    {
        #region - Private variables -
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created once for the type. Each method asks it again for the RSA key detail repository
        /// at every step.
        /// </summary>
        private static readonly IRepositoryParameter _repository = new RepositoryParameter();
        #endregion

        #region - Public variables -
        /// <summary>
        /// Suffix used in the temporary container names that DeleteMachineKey removes.
        /// </summary>
        public static readonly string tempKeyName = "tempKey";
        #endregion

        #region - Public Functions -
        /// <summary>
        /// Savel machine key to specific type.
        /// </summary>
        /// <param name="machineKeyType">0 : UserProgramData 1 : UserAppData 2 : ProgramData</param>
        public static void SaveMachineKey(int machineKeyType,int keyVersion)
        {
            _logger.Trace("Record MachineKey start.");
            // Read once. The branches below work on this snapshot, while Exists, Replace and
            // Update go back to the repository.
            var storedRSAKeyDetail = _repository.GetRepositoryForProgramDataRSAKeyDetail().Read();

            string certName = string.Empty;
            string keyName = string.Empty;
        
            // Version 0 uses the bare names, and any other value, not just 1, gets the "_k15drs4"
            // suffix. Example: user name U with version 2 gives
            // "DriverCommandContainer_U_k15drs4".
            if (keyVersion == 0)
            {
                certName = "ixmenix_service_invoker_" + Environment.UserName;
                keyName = "DriverCommandContainer_" + Environment.UserName;
            }
            else
            {
                certName = "ixmenix_service_invoker_" + Environment.UserName + "_k15drs4";
                keyName = "DriverCommandContainer_" + Environment.UserName + "_k15drs4";
            }

            // Compute key CspKeyContainerInfo.UniqueKeyContainerName value.
            var programDataInvokerCspKeyContainerInfo = new CspKeyContainerInfo(new CspParameters() { KeyContainerName = certName, Flags = CspProviderFlags.UseMachineKeyStore });
            // certName feeds the type-0 record and keyName the type-1 record. Both infos are
            // computed on every call.
            var appDataInvokerCspKeyContainerInfo = new CspKeyContainerInfo(new CspParameters() { KeyContainerName = keyName, Flags = CspProviderFlags.UseMachineKeyStore });

            // If the repository read returns null, nothing is saved: neither a key nor the
            // version.
            if (storedRSAKeyDetail != null)
            {
                // Type 0 updates the first record holding a ProgramDataMachineKey, or adds a
                // record when none does. Types other than 0 and 1 go straight to the version step.
                if (machineKeyType == 0)
                {
                    var storedRSAKeyDetailUser = storedRSAKeyDetail?.Where(x => x.ProgramDataMachineKey != null);
                    if (storedRSAKeyDetailUser is not null && storedRSAKeyDetailUser.Any())
                    {
                        // When Exists reports false, nothing is written for this type and no new
                        // record is added either.
                        if (_repository.GetRepositoryForProgramDataRSAKeyDetail().Exists(storedRSAKeyDetailUser.First()))
                        {
                            storedRSAKeyDetailUser.First().ProgramDataMachineKey = programDataInvokerCspKeyContainerInfo.UniqueKeyContainerName;
                            _repository.GetRepositoryForProgramDataRSAKeyDetail().Replace(storedRSAKeyDetailUser.First());
                        }
                    }
                    else
                    {
                        // The new record carries only this one field, so the key and the version
                        // can end up in separate records.
                        var updateRSAKeyDetail = new Update.RSAKeyDetail();
                        updateRSAKeyDetail.ProgramDataMachineKey = programDataInvokerCspKeyContainerInfo.UniqueKeyContainerName;
                        _repository.GetRepositoryForProgramDataRSAKeyDetail().Update(updateRSAKeyDetail);
                    }
                }
                else if (machineKeyType == 1)
                {
                    // Type 1 follows the type-0 pattern, matching on AppDataMachineKey and storing
                    // the keyName container.
                    var storedRSAKeyDetailService = storedRSAKeyDetail?.Where(x => x.AppDataMachineKey != null);
                    if (storedRSAKeyDetailService is not null && storedRSAKeyDetailService.Any())
                    {
                        if (_repository.GetRepositoryForProgramDataRSAKeyDetail().Exists(storedRSAKeyDetailService.First()))
                        {
                            storedRSAKeyDetailService.First().AppDataMachineKey = appDataInvokerCspKeyContainerInfo.UniqueKeyContainerName;
                            _repository.GetRepositoryForProgramDataRSAKeyDetail().Replace(storedRSAKeyDetailService.First());
                        }
                    }
                    else
                    {
                        var updateRSAKeyDetail = new Update.RSAKeyDetail();
                        updateRSAKeyDetail.AppDataMachineKey = appDataInvokerCspKeyContainerInfo.UniqueKeyContainerName;
                        _repository.GetRepositoryForProgramDataRSAKeyDetail().Update(updateRSAKeyDetail);
                    }
                }

                // Runs for every machineKeyType, including types that stored no key. The version
                // is kept as a string, so 2 becomes "2".
                var storedRSAKeyDetailVersion = storedRSAKeyDetail?.Where(x => x.KeyVersion != null);
                if (storedRSAKeyDetailVersion !=null && storedRSAKeyDetailVersion.Any())
                {
                    if (_repository.GetRepositoryForProgramDataRSAKeyDetail().Exists(storedRSAKeyDetailVersion.First()))
                    {
                        storedRSAKeyDetailVersion.First().KeyVersion = keyVersion.ToString();
                        _repository.GetRepositoryForProgramDataRSAKeyDetail().Replace(storedRSAKeyDetailVersion.First());
                    }
                }
                else
                {
                    var updateRSAKeyDetailVersion = new Update.RSAKeyDetail();
                    updateRSAKeyDetailVersion.KeyVersion = keyVersion.ToString();
                    _repository.GetRepositoryForProgramDataRSAKeyDetail().Update(updateRSAKeyDetailVersion);
                }
    
            }

        }

        /// <summary>
        /// Get machine key from specific type.
        /// </summary>
        /// <param name="machineKeyType">0 : UserProgramData 1 : UserAppData 2 : ProgramData</param>
        /// <returns></returns>
        public static string GetMachineKey(int machineKeyType)
        {
            _logger.Trace("Read MachineKey start.");
            List<string> machineKeys = new();

            var storedRSAKeyDetail = _repository.GetRepositoryForProgramDataRSAKeyDetail().Read();
            // Type 0 reads ProgramDataMachineKey. Every other value, including 2, reads
            // AppDataMachineKey.
            if (machineKeyType == 0)
            {
                // A null read becomes an empty list through ??, which makes the method return null
                // below.
                machineKeys = storedRSAKeyDetail?.Where(x => x.ProgramDataMachineKey != null).Select(x => x.ProgramDataMachineKey).ToList() ?? new List<string>();
            }
            else
            {
                machineKeys = storedRSAKeyDetail?.Where(x => x.AppDataMachineKey != null).Select(x => x.AppDataMachineKey).ToList() ?? new List<string>();
            }
            
            if(machineKeys.Count == 0)
            {
                return null;
            }
            // With several matching records, the first in repository order wins.
            return machineKeys[0];
        }

        public static int GetMachineKeyVerion()
        {
            _logger.Info("Read MachineKey Version start.");
            List<string> machineKeyVersions = new();

            var storedRSAKeyDetail = _repository.GetRepositoryForProgramDataRSAKeyDetail().Read();
            machineKeyVersions = storedRSAKeyDetail?.Where(x => x.KeyVersion != null).Select(x => x.KeyVersion).ToList() ?? new List<string>();
            int version = 0;
            if (machineKeyVersions.Count != 0)
            {
                // Any stored string other than "0" maps to 1, so "2" or "abc" also gives 1. No
                // version record gives 0.
                version = machineKeyVersions[0] == "0" ?  0 : 1;
            }
            _logger.Trace("GetMachineKeyVerion version: " + version);
            return version;
        }

        /// <summary>
        /// Delete machine key from specific type.
        /// </summary>
        /// <param name="machineKeyType">0 : UserProgramData 1 : UserAppData 2 : ProgramData</param>
        public static void DeleteMachineKey(int machineKeyType,int keyVersion)
        {
            _logger.Trace("Reset MachineKey start.");
            string machineKeyContainerName = string.Empty, tempMachineKeyContainerName = string.Empty;
            if(keyVersion == 0)
            {
                // Type 0 picks the invoker container and any other type the DriverCommand
                // container. Example: type 1, version 0 and user name U give
                // "DriverCommandContainer_U".
                machineKeyContainerName = machineKeyType == 0 
               ? "ixmenix_service_invoker_" + Environment.UserName 
               : "DriverCommandContainer_" + Environment.UserName;
                // The temporary container is deleted whatever the type, always under the invoker
                // prefix.
                tempMachineKeyContainerName = "ixmenix_service_invoker_" + tempKeyName;
            }
            else
            {
                machineKeyContainerName = machineKeyType == 0 
               ? "ixmenix_service_invoker_" + Environment.UserName + "_k15drs4"
               : "DriverCommandContainer_" + Environment.UserName + "_k15drs4";
                tempMachineKeyContainerName = "ixmenix_service_invoker_" + tempKeyName + "_k15drs4";
            }

            // The user's container is removed before the temporary one.
            DeleteKey(machineKeyContainerName);
            DeleteKey(tempMachineKeyContainerName);
        }
        /// <summary>
        /// Checks only the version-0 AppData container. Opening it and reading its unique name
        /// either succeeds, giving true, or throws CryptographicException, giving false. Other
        /// exception types propagate to the caller.
        /// </summary>
        public static bool CheckDefaultAppDataRSAKeyIsVaild()
        {        
            try
            {
                string keyName = "DriverCommandContainer_" + Environment.UserName;
                // Without CspProviderFlags.UseExistingKey, opening a named container creates it
                // when absent, so true can also mean a new key was just made.
                var appDataInvokerCspKeyContainerInfo = new RSACryptoServiceProvider(new CspParameters() { KeyContainerName = keyName, Flags = CspProviderFlags.UseMachineKeyStore });
                var machineKeyStr = appDataInvokerCspKeyContainerInfo.CspKeyContainerInfo.UniqueKeyContainerName;
                return true;
            }
            catch(CryptographicException ex)
            {
                _logger.Warn(ex, $"Cryptographic failed.");
                return false;
            }
        }

        #endregion


        #region - Private Functions -
        private static void DeleteKey(string keyContainerName)
        {
            // Always targets the machine key store, the same store SaveMachineKey computed its
            // names in.
            RSAKeyContainer.DeleteKeyFromContainer(new CspParameters() { KeyContainerName = keyContainerName, Flags = CspProviderFlags.UseMachineKeyStore });
        }
        #endregion
    }
}
