/*
 * Runs the registered validators in order, merges their messages into one list, counts the errors
 * and reports over global CompositeUI event topics. A run can be started directly or by the
 * StartValidation topic. It publishes an in-progress event, rebuilds the messages and error count
 * under locks, then publishes the messages. When it finds zero errors, it also publishes a success
 * event stamped with the current time.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.Engineer.ValidationService.Constants;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.ValidationService
{
    [Service(typeof(IValidationService))]
    public class ValidationService : IValidationService
    {
        private List<IValidator> _Validators = null;
        /// <summary>
        /// Holds the messages of the latest run; the list instance itself also serves as the lock
        /// that guards it.
        /// </summary>
        private List<ValidationInfo> _Messages = null;

        /// <summary>
        /// Published globally after each run, with the collected messages as the argument.
        /// </summary>
        [EventPublication("OnNewValidationResult", PublicationScope.Global)]
        public event EventHandler<EventArgs<IEnumerable<ValidationInfo>>> OnNewValidationResult;
        [EventPublication("You may activate now. ", PublicationScope.Global)]
        public event EventHandler<Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<DateTime>> SuccessfulValidation;
        [EventPublication("OnValidationInProgress", PublicationScope.Global)]
        public event EventHandler<Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<DateTime>> OnValidationInProgress;

        private int _errorCount = 0;

        private class last_start
        {
            public DateTime _last = DateTime.MinValue;
            
        }
        


        public ValidationService()
        {
            _Messages = new List<ValidationInfo>();
            _Validators = new List<IValidator>();
        }

        ~ValidationService()
        {
        }

        /// <summary>
        /// Handles the global StartValidation topic on the publisher's thread, so the whole run
        /// executes synchronously on that thread.
        /// </summary>
        [EventSubscription("StartValidation", ThreadOption.Publisher)]
        public void OnStartValidation(Object sender, EventArgs eventArgs)
        {
            StartValidation();
        }

        /// <summary>
        /// Add a validator to the execution list
        /// </summary>
        public void AddValidator(IValidator Validator)
        {
            if (Validator != null)
            {
                lock (_Validators)
                {
                    _Validators.Add(Validator);
                }
            }
        }

        public void RemoveValidation(IValidator Validator)
        {
            if (Validator != null)
            {
                lock (_Validators)
                {
                    // Removes only the first matching entry and returns at once, because
                    // continuing the foreach after changing the list would throw.
                    foreach (IValidator Val in _Validators)
                    {
                        if (Val == Validator)
                        {
                            _Validators.Remove(Val);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Start the validation  
        /// </summary>
        public void StartValidation()
        {
            // The success event fires only when the run finds no Error-type messages; messages of
            // any other type do not block it.
            if (Validate())
            {
                SuccessfulValidation(this, new EventArgs<DateTime>(DateTime.Now));
            }
        }

        public int ErrorCount()
        {
            return _errorCount;
        }

        /// <summary>
        /// Returns the internal list itself, so a later run clears and refills the same instance
        /// the caller holds.
        /// </summary>
        public List<ValidationInfo> GetValidationInfo()
        {
            return _Messages;
        }
        /// <summary>
        /// Clear all messages
        /// </summary>
        private void Clear()
        {
            OnValidationInProgress(this, new EventArgs<DateTime>(DateTime.Now));
            lock (_Messages)
            {
                _Messages.Clear();
            }
             OnNewValidationResult(this, new EventArgs<IEnumerable<ValidationInfo>>(_Messages));
            
        }

        /// <summary>
        /// Start the validation
        /// </summary>
        private bool Validate()
        {
            DateTime T1 = DateTime.Now;
            long StartTime = T1.Ticks;

            OnValidationInProgress(this, new EventArgs<DateTime>(DateTime.Now));

            // Locks are taken messages first, then validators; AddValidator and RemoveValidation
            // take only the validator lock, so they wait while a run iterates.
            lock (_Messages)
            {
                _Messages.Clear();
                lock (_Validators)
                {
                    foreach (IValidator Validator in _Validators)
                    {
                        IEnumerable<ValidationInfo> _ValidatorMessages = Validator.Validate();
                        _Messages.AddRange(_ValidatorMessages);
                    }
                }
                // The count is rebuilt from scratch on every run: for example, two Error messages
                // and one of another type give 2, and Validate returns false.
                _errorCount = 0;
                foreach (ValidationInfo Info in _Messages)
                {
                    if (Info.ValidationType == eValidationMsgType.Error)
                    {
                        _errorCount++;
                    }
                }
            }
            DateTime T2 = DateTime.Now;
            long EndTime = T2.Ticks;
            // Published after the message lock is released, with the same list instance that
            // GetValidationInfo returns.
            OnNewValidationResult(this, new EventArgs<IEnumerable<ValidationInfo>>(_Messages));

            return (_errorCount == 0);
        }


    }
}
