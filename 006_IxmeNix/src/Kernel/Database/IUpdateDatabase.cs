/*
 * Declares per-profile and per-task status storage: the user's last reply and last update version,
 * marks for error, finished, detailed and generated states, and reads and writes of task,
 * prerequisite and description data.
 */
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Kernel.Database
{
    public interface IUpdateDatabase
    {
        UserReply ReadUserReply(Profile profile);

        bool WriteUserReply(Profile profile, UserReply userReply);

        /// <summary>
        /// UpdatableProfileGenerator parses this with System.Version and throws
        /// InvalidOperationException when it is null or empty.
        /// </summary>
        string ReadLastUpdateVersion(Profile profile);

        void MarkError(UpdateTask updateTask, UpdateResult result);

        void MarkFinished(UpdateTask updateTask);

        void MarkGotDetailed(ProfileDetail detail);

        void MarkTaskGenerated(UpdateTask updateTask);

        UpdateTask ReadGeneratedTask(Profile profile);

        UpdateStatus ReadTaskStatus(Profile detail);

        UpdateTask ReadPrerequisiteDetail(ProfileDetail detail);

        void WriteDescription(UpdateTask task);

        void WritePrerequisiteDetail(ProfileDetail detail);

        void WriteTaskDetail(ProfileDetail detail);
    }
}
