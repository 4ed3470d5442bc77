/*
 * Holds the active IT setting and loads replacements from a signed JSON file. TryParseITSetting
 * reads the file, splits the JSON body from the trailing signature, deserializes the body,
 * verifies the signature with the injected encryptor and pushes the schedule to the service over
 * the connection. Only after all of that does it replace the held setting, and dialogs report the
 * outcome unless the call is part of initialization. The Get methods read whichever setting is
 * currently held, which starts as the default and can be reset to it.
 */
namespace DriverCommand.Core.Models.Settings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using DalneLia.UI.Interface.Dialog;
    using IxmeNix.Kernel;
    using DriverCommand.Core.Kernel.Enumeration;
    using DriverCommand.Core.Kernel.Parameter;
    using DriverCommand.Core.Models.Encryptor;
    using DriverCommand.Core.Models.Update;
    using DriverCommand.Core.Models.Utilities;
    using Microsoft.Win32.TaskScheduler;
    using Newtonsoft.Json;
    using NLog;
    using Task = System.Threading.Tasks.Task;

    public class BehaviorConfig : IBehaviorConfig
    {
        private readonly NLog.ILogger _logger;
        private readonly IPovidableITSettingTypeForEncryptor _encryptor;
        private readonly IDialogMessageService<DialogMessageType> _dialogService;
        private readonly System.IO.Abstractions.IFileSystem _fileSystem;
        private readonly IConnection _connection;

        /// <summary>
        /// Starts as the default so the getters return usable values before any file has been
        /// imported.
        /// </summary>
        private ITSetting _setting = ITSetting.GetDefaultSetting();
        
        public BehaviorConfig(IPovidableITSettingTypeForEncryptor encryptor,
            IDialogMessageService<DialogMessageType> dialogService,
            NLog.ILogger logger, System.IO.Abstractions.IFileSystem fileSystem,
            IConnection connection)
        {
            this._encryptor = encryptor;
            this._dialogService = dialogService;
            this._logger = logger;
            this._fileSystem = fileSystem;
            this._connection = connection;
        }

        /// <summary>
        /// Gets download behavior settings of the application.
        /// </summary>
        /// <returns>CTA value</returns>
        public UpdateBehavior GetCTA()
        {
            return this._setting.UpdateBehavior;
        }

        public AutomaticCheckFrequency GetCheckFrequency()
        {
            return this._setting.AutoCheckFrequency;
        }

        public AppBehavior GetAppBehavior()
        {
            return this._setting.AppBehavior;
        }

        public bool GetIsLocalTime()
        {
            return this._setting.IsLocalTime;
        }

        /// <summary>
        /// Parses the ITSetting json file content.
        /// </summary>
        /// <param name="jsonFilePath">jsong file path.</param>
        /// <param name="isInitializing">是否在初始化（初始化时不弹窗）</param>
        /// <returns>Parse successfully or not.</returns>
        public bool TryParseITSetting(string jsonFilePath, out ITSetting setting, bool isInitializing = false)
        {
            bool isValidParseRSA;
            try
            {
                string[] cacheArray = { };
                ITSetting itSetting = this.GetITSetting(jsonFilePath, out cacheArray);

                isValidParseRSA = this.IsRsaCheck(cacheArray);
                if (isValidParseRSA)
                {
                    this._logger.Trace("[ITSetting] is valid, then need to setting schedule.");
                    // A verified setting is still accepted when no valid service is reachable;
                    // only the scheduled-task update is skipped.
                    if (NamedpipeHelper.HasValidService)
                    {
                        this.SettingScheduleTask(itSetting);
                    }
                    else
                    {
                        this._logger.Warn($"Ignore set scheduled task because of invalid service");
                    }
                }
                else
                {
                    this._logger.Trace("[ITSetting] Verify RSA signature fail.");
                    throw new InvalidDataException($"Verify RSA signature fail.");
                }

                // Reached only after verification and the schedule update, so a failure earlier
                // never replaces the held setting.
                setting = itSetting;
                this._setting = itSetting;

                if (isInitializing is false)
                {
                    this.ShowDialog(DialogMessageType.LoadITSettingSuccessfully);
                }
            }
            catch (Exception ex)
            {
                // parse failed
                setting = null;
                isValidParseRSA = false;
                this._logger.Error(ex, $"[ITSetting] Cannot import IT setting correctly.");

                if (isInitializing is false)
                {
                    this.ShowDialog(DialogMessageType.LoadInvalidITSetting);
                }
            }

            return isValidParseRSA;
        }

        /// <summary>
        /// Resets the it setting.
        /// </summary>
        public void ResetITSetting()
        {
            this._setting = ITSetting.GetDefaultSetting();
        }

        /// <summary>
        /// Sends the task name, day, time and local-time flag as positional arguments to the
        /// connection, together with the setting's ServiceType. A null Day becomes an empty string.
        /// </summary>
        private async Task Update(ITSetting setting, string taskName)
        {
            var isLocalTime = setting.IsLocalTime.ToString();
            var args = new List<string>();
            args.Add(taskName);
            args.Add(setting.Day.ToString());
            args.Add(setting.Time);
            args.Add(isLocalTime);

            await this._connection.ConnectServiceAsyncWithArgs(setting.ServiceType, args.ToArray());
        }

        private void ShowDialog(DialogMessageType result)
        {
            var message = this._dialogService.CreateDialogMessage(result);
            this._dialogService.ShowMessage(message);
        }

        /// <summary>
        /// 获取ITSetting
        /// </summary>
        /// <param name="jsonFilePath"></param>
        /// <param name="cacheArray"></param>
        /// <returns></returns>
        private ITSetting GetITSetting(string jsonFilePath, out string[] cacheArray)
        {
            if (string.IsNullOrEmpty(jsonFilePath))
            {
                this._logger.Error($"[ITSetting] Can not read the File.");
                throw new ArgumentException("[ITSetting] Can not read the File.");
            }

            var jsonFile = this._fileSystem.File.ReadAllText(jsonFilePath);
            // The JSON body is everything up to and including the last closing brace, and whatever
            // follows is taken as the signature. For the text '{"day":1}SIG', beforeRSA is
            // '{"day":1}' and RSAkey is 'SIG'. With no brace at all, the body is empty and the
            // whole text becomes the signature.
            char character = '}';

            string beforeRSA = jsonFile.Substring(0, jsonFile.LastIndexOf(character) + 1);
            string RSAkey = jsonFile.Substring(jsonFile.LastIndexOf(character) + 1, jsonFile.Length - jsonFile.LastIndexOf(character) - 1);

            cacheArray = new List<string> { beforeRSA, RSAkey }.ToArray();
            // Deserialization runs before the signature is checked, so malformed JSON fails here.
            // A body that deserializes to null is turned into an exception for the caller's catch.
            var result = JsonConvert.DeserializeObject<ITSetting>(cacheArray[0]);

            if (result == null)
            {
                this._logger.Error("[ITSetting] can not be jsonDeserialize to object.");
                throw new ArgumentNullException($"[ITSetting] can not be jsonDeserialize to object.");
            }

            return result;
        }

        /// <summary>
        /// 校验数据
        /// </summary>
        /// <param name="cacheArray"></param>
        /// <returns></returns>
        private bool IsRsaCheck(string[] cacheArray)
        {
            bool isValidParseRSA = false;
            // Both parts are trimmed, so whitespace or a newline after the closing brace changes
            // neither the text that is verified nor the signature.
            string trimBefore = cacheArray[0].Trim();
            string trimRSAkey = cacheArray[1].Trim();

            // An empty or whitespace-only signature fails without calling Verify.
            if (!string.IsNullOrEmpty(trimRSAkey))
            {
                isValidParseRSA = this._encryptor.Verify(trimBefore, trimRSAkey);
            }

            return isValidParseRSA;
        }

        /// <summary>
        /// 更新计划任务
        /// </summary>
        /// <param name="imported"></param>
        private void SettingScheduleTask(ITSetting imported)
        {
            // Runs the async update on the thread pool and blocks until it ends, which keeps
            // TryParseITSetting synchronous. A failure surfaces from Wait as an AggregateException
            // and is handled by the caller's catch.
            Task.Run(async () =>
            {

                await this.Update(imported, ScheduleParameter.ScheduledTaskName);

            }).Wait();
        }
    }
}
