/*
 * Collects a 1 to 10 rating and an optional comment and sends them to the server through
 * IServerQueryService, together with the app version, model name and hardware number. CanSubmit is
 * recomputed whenever Rating or Comment changes and is separate from the Submit command, which has
 * no can-execute check. After each submit, the two public flags report whether it succeeded and
 * whether the server answered 429 Too Many Requests.
 */
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.ServerCommunication;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace DriverCommand.Core.ViewModels
{
    public class FeedbackViewModel : ObservableRecipient
    {
        private readonly ILogger _logger;
        private readonly IServerQueryService _queryService;
        private readonly IMachineInfo _machineInfo;

        private string _comment;
        private int _rating;

        /// <summary>
        /// Both flags are reset at the start of each submit and changed only by the catch blocks,
        /// so they describe the latest attempt.
        /// </summary>
        public bool IsTooManyRequestsError;
        public bool IsFeedbackSentSuccessfully = true;

        public FeedbackViewModel(ILogger logger, IServerQueryService queryService, IMachineInfo machineInfo)
        {
            _logger = logger;
            _queryService = queryService;
            _machineInfo = machineInfo;

            Submit = new RelayCommand(ExecuteSubmitDataToServer);
            Rating = 0;
            // Comment must not be null because CurrentCommentLength reads its Length; it starts as
            // an empty string.
            Comment = "";
        }

        public static int MaxCommentLength => 1000;

        public int CurrentCommentLength => Comment.Length;

        public int Rating
        {
            get
            {
                return _rating;
            }
            set
            {
                SetProperty(ref _rating, value);
                OnPropertyChanged(nameof(CanSubmit));
            }
        }

        /// <summary>
        /// Example: rating 7 with a 1000-character comment can submit; with 1001 characters it
        /// cannot.
        /// </summary>
        public bool CanSubmit
        {
            get
            {
                bool canSubmit = false;
                // A rating of 0 means "not rated", because RatingItemSource runs from 1 to 10.
                if ((Rating != 0) && (CurrentCommentLength <= MaxCommentLength))
                {
                    canSubmit = true;
                }
                return canSubmit;
            }
        }

        public static List<int> RatingItemSource
        {
            get
            {
                return new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                OnPropertyChanged(nameof(CurrentCommentLength));
                OnPropertyChanged(nameof(CanSubmit));
            }
        }

        public RelayCommand Submit { get; private set; }

        private void ExecuteSubmitDataToServer()
        {
            try
            {
                IsFeedbackSentSuccessfully = true;
                IsTooManyRequestsError = false;
                _queryService.SendingFeedbackToServer(GetUserFeedback(Rating, Comment, _machineInfo));
            }
            catch (HttpRequestException e)
            {
                _logger.Error("Failed to send user feedback to server. HttpRequestException: " + e.Message);
                // Set only when the exception carries status 429; any other HTTP failure leaves it
                // false.
                IsTooManyRequestsError = e.StatusCode == HttpStatusCode.TooManyRequests && e.StatusCode != null;
                IsFeedbackSentSuccessfully = false;
            }
            catch (Exception e)
            {
                _logger.Error("Failed to send user feedback to server. Exception: " + e.Message);
                IsFeedbackSentSuccessfully = false;
            }
        }

        /// <summary>
        /// Static and free of instance state, so the payload can be built from any rating, comment
        /// and machine info. A null or empty comment is sent as "-", and the feedback time is local
        /// time, not UTC.
        /// </summary>
        public static UserFeedback GetUserFeedback(int Rating, string Comment, IMachineInfo _machineInfo)
        {
            return new UserFeedback()
            {
                FeedbackTime = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss"),
                AppVersion = AppParameter.AppVersion,
                ModelName = _machineInfo.GetMachineInfo(Kernel.Enumeration.MachineInfoType.ModelName),
                SerialNumber = _machineInfo.GetMachineInfo(Kernel.Enumeration.MachineInfoType.HardwareNumber),
                Rating = Rating,
                Comment = string.IsNullOrEmpty(Comment) ? "-" : Comment
            };
        }
    }
}
