/*
 * Flattened record of an update of any kind, built from an UpdatableTarget. It stores the
 * component type and display category as plain columns, so a row can report Type and CategoryName
 * without the original subclass. UpdatedTime is taken from the source's ProccessTime. Equality
 * matches UpdatableDriver: accepted time, Id, name, version and state.
 */
using DriverCommand.Core.Models.UpdateComponents;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriverCommand.Core.Models
{
    public class UpdatableHistory : UpdatableTarget
    {
        public UpdatableHistory()
        {

        }

        /// <summary>
        /// Priority, IsPause, FileSize and ProccessTime are not copied and stay at their defaults.
        /// </summary>
        public UpdatableHistory(UpdatableTarget updatableTarget)
        {
            AcceptedTime = updatableTarget.AcceptedTime;
            ID = updatableTarget.ID;
            Name = updatableTarget.Name;
            Version = updatableTarget.Version;
            State = updatableTarget.State;
            Category = updatableTarget.CategoryName;
            ComponentType = updatableTarget.Type;
            UpdatedTime = updatableTarget.ProccessTime;
            ErrorCode = updatableTarget.ErrorCode;
        }

        public UpdateComponentType ComponentType { get; set; }
        [NotMapped]
        public override UpdateComponentType Type => ComponentType;
        public string Category { get; set; }
        [NotMapped]
        public override string CategoryName => Category;

        public override string ToString()
        {
            return string.Format("{0}-{1}-{2}", Name, Version, State);
        }

        public override bool Equals(object obj)
        {
            return (obj is UpdatableHistory ud) 
                && AcceptedTime == ud.AcceptedTime 
                && ID == ud.ID 
                && Name == ud.Name
                && Version == ud.Version 
                && State == ud.State;
        }
    }
}
