/*
 * Runs view operations one after another on a single consumer loop. Callers queue a work kind
 * through the public methods. run(), on its own thread, waits on the queue and passes each
 * dequeued kind to the matching imp_ method of the IxGeoViewImp parent. addAction applies the
 * queue rules: a delete discards all pending work, a second pending incrementalUpdate is dropped,
 * and a processed create queues an update. stop() clears the queue and wakes the loop so run can
 * return.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  using System.Collections.Generic;

    public class GeoViewWorker
    {
        #region Members
        public enum eGeoWork{   build,
                                update,
                                create,
                                delete,
                                show,
                                hide,
                                incrementalUpdate}

        /// <summary>
        /// The queue is also the monitor for lock, Wait and Pulse. Every reader and writer must
        /// hold its lock.
        /// </summary>
        private volatile Queue<eGeoWork> actions;
        /// <summary>
        /// This flag is read by run's loop on another thread.
        /// </summary>
        private volatile bool m_bStop;
        private IxGeoViewImp m_Parent;
        #endregion Members

        #region Constructor
        public GeoViewWorker(IxGeoViewImp view)
        {
            m_Parent = view;
            actions = new Queue<eGeoWork>(20);
        }
        #endregion Constructor

        #region Destructor
        /// <summary>
        /// Only sets the stop flag and sends no Pulse. A run blocked in Wait stays there until the
        /// next action or stop() wakes it.
        /// </summary>
        public void Dispose()
        {
            m_bStop = true;
        }
        #endregion Destructor

        #region Public Methods

        public void stop()
        {
            lock (actions)
            {
                actions.Clear();
                m_bStop = true;
                System.Threading.Monitor.Pulse(actions);
            }
        }
        /// <summary>
        /// Returns at once if there is no parent. Otherwise it loops until the stop flag is set,
        /// processing at most one action per pass.
        /// </summary>
        public void run()
        {
            if (m_Parent == null)
            {
                return;
            }
            while (!m_bStop)
            {
                eGeoWork action=eGeoWork.update;
                lock (actions)
                {
                    // the queue might be empty because the producer wakes-up everyone
                    // but only 1 gets to consume
                    if (actions.Count == 0)
                    {
                        // Wait gives up the lock while blocked. Count is checked again below
                        // because stop() clears the queue before it pulses.
                        System.Threading.Monitor.Wait(actions);
                    }   
                    
                    // The parent call runs while the lock is held, so addAction callers block
                    // until the current action finishes. An exception is traced and shown, and the
                    // loop goes on with the next action.
                    try
                    {
                        if (actions.Count > 0)
                        {
                            action = actions.Dequeue();
                            switch (action)
                            {
                                case eGeoWork.update:
                                    m_Parent.imp_Update();
                                    break;
                                case eGeoWork.incrementalUpdate:
                                    m_Parent.imp_PushUpdate();
                                    break;
                                case eGeoWork.build:
                                    m_Parent.imp_Build();
                                    break;
                                case eGeoWork.create:
                                    m_Parent.imp_Create();
                                    // The lock is re-entrant for the same thread, so this nested
                                    // addAction does not deadlock. The update runs on a later
                                    // pass.
                                    addAction(eGeoWork.update);
                                    break;
                                case eGeoWork.delete:
                                    m_Parent.imp_Delete();
                                    break;
                                case eGeoWork.show:
                                    m_Parent.imp_Show();
                                    break;
                                case eGeoWork.hide:
                                    m_Parent.imp_Hide();
                                    break;
                                default:
                                    break;
                            }
                            
                        }
                     
                    }
                    catch (System.Exception ex)
                    {
                            System.Diagnostics.Trace.WriteLine("Exception While Working in view: " + ex.Message + ", " + ex.StackTrace);
                        Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "run()");
                    }
                }
            }
        }
        public void show()
        {
            addAction(eGeoWork.show);
        }

        public void hide()
        {
            addAction(eGeoWork.hide);
        }

        public void update()
        {
            addAction(eGeoWork.update);
        }
        public void incrementalUpdate()
        {
            addAction(eGeoWork.incrementalUpdate);
        }
        public void build()
        {
            addAction(eGeoWork.build);
        }

        public void create()
        {
            addAction(eGeoWork.create);
        }

        public void delete()
        {
            addAction(eGeoWork.delete);
        }
 

        /// <summary>
        /// delete empties the queue first, so only it remains. incrementalUpdate is queued only if
        /// none is pending: [build, incrementalUpdate] stays unchanged and no Pulse is sent. update
        /// and every other kind are always appended. Each kind that is queued sends one Pulse.
        /// </summary>
        private void addAction(eGeoWork action)
        {
            lock (actions)
            {
                if (action == eGeoWork.delete)
                {
                    actions.Clear();
                    actions.Enqueue(action);
                    System.Threading.Monitor.Pulse(actions);
                }
                else
                {
                    if (action == eGeoWork.update)
                    {
                        actions.Enqueue(action);
                        System.Threading.Monitor.Pulse(actions);
                    }
                    else if (action == eGeoWork.incrementalUpdate)
                    {
                        if (!actions.Contains(action))
                        {
                            actions.Enqueue(action);
                            System.Threading.Monitor.Pulse(actions);
                        }
                    }
                    else
                    {
                        actions.Enqueue(action);
                        System.Threading.Monitor.Pulse(actions);
                    }
                   
                }
            }
        }
        #endregion Public Methods
    }
}
