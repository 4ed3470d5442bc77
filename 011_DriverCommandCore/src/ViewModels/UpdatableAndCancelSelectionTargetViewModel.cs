/*
 * Base for the selection view models that hold update targets and drive tri-state group
 * checkboxes. Subclasses supply the mode switches, the list rebuild and the item change handler.
 * They use the two helpers here to read and write a group's header checkbox from its targets'
 * NeedUpdate flags.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.ViewModels.UpdateComponents;
using System.Collections.Generic;
using System.ComponentModel;

namespace DriverCommand.Core.ViewModels
{
    public abstract class UpdatableAndCancelSelectionTargetViewModel : ObservableRecipient
    {
        public UpdatableAndCancelSelectionTargetViewModel(IMessenger messenger)
            :base(messenger)
        {

        }

        public abstract void SwitchToUpdatableTargets(bool needRegisterPropertyChangedEvent = true);

        public abstract void SwitchToCancellableTargets(bool needRegisterPropertyChangedEvent = true);

        /// <summary>
        /// Counts targets with NeedUpdate set: all gives true, some gives null and none gives
        /// false. Example: 2 of 3 checked gives null. An empty group gives true because 0 equals
        /// Count.
        /// </summary>
        protected bool? GetCheckedStatusOfHeaderCheckbox(List<UpdatableTargetViewModel> targetCollection)
        {
            int checkedCount = 0;
            bool? checkedStatus = false;

            foreach (UpdatableTargetViewModel target in targetCollection)
            {
                if (target.NeedUpdate)
                {
                    checkedCount++;
                }
            }

            if (checkedCount == targetCollection.Count)
            {
                checkedStatus = true;
            }
            else if (checkedCount > 0 && checkedCount != targetCollection.Count)
            {
                checkedStatus = null;
            }

            return checkedStatus;
        }

        /// <summary>
        /// Applies the header value to every target. Null, the indeterminate state, clears each one
        /// just as false does.
        /// </summary>
        protected void SetCheckedStatusOfChildCheckboxes(List<UpdatableTargetViewModel> targetCollection, bool? value)
        {
            foreach (UpdatableTargetViewModel target in targetCollection)
            {
                if (value != null)
                {
                    target.NeedUpdate = (bool)value;
                }
                else
                {
                    target.NeedUpdate = false;
                }
            }
        }

        protected abstract void RefreshTargetList(bool needRegisterPropertyChangedEvent, List<UpdateState> filterCondition);

        protected abstract void OnUpdateTargetPresentationPropertyChanged(object sender, PropertyChangedEventArgs e);
    }
}
