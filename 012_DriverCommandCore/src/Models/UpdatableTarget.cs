/*
 * Base for update targets, carrying the timing, identity, state and size fields shared by drivers,
 * KBs and history rows, with Type and CategoryName left to each subclass. AcceptedTime and ID
 * together form the key, set through HasKey in the context. The base ordering compares only Type,
 * so mixed targets group by component type.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.UpdateComponents;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriverCommand.Core.Models
{
    public abstract class UpdatableTarget : IComparable<UpdatableTarget>
    {
        [NotMapped]
        public abstract UpdateComponentType Type { get; }
        public string UpdatedTime { get; set; }
        [Key]
        public string AcceptedTime { get; set; }
        public string ProccessTime { get; set; }        
        [Key]
        public int ID { get; protected set; }
        public string Name { get; set; }
        public int Priority { get; set; }
        public string Version { get; protected set; }
        [NotMapped]
        public abstract string CategoryName { get; }
        public UpdateState State { get; set; }
        public bool IsPause { get; set; }
        public UpdateErrorCode ErrorCode { get; set; }
        public double FileSize { get; protected set; }

        public virtual int CompareTo(UpdatableTarget other)
        {
            return Type.CompareTo(other.Type);
        }
    }
}
