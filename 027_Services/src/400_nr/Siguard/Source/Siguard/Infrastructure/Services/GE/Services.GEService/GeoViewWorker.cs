/*
 * Runs the work on one geo view in order on a single consumer thread. Request methods enqueue an
 * eGeoWork value and pulse the queue, while run, executed on a thread the caller supplies, waits
 * on the same monitor and hands each dequeued value to the matching imp_ method of the parent
 * IxGeoViewImp. Each parent call runs while the queue lock is held, so a producer blocks until the
 * current action ends. Queueing rules differ by action: delete discards pending work,
 * incrementalUpdate is not queued twice, and create queues an update behind itself.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Class to use with a thread that interacts with threads in other assemblies.
    /// </summary>
    public class GeoViewWorker
    {

        /// <summary>
        /// Kinds of work the queue carries; run maps each one to a single imp_ call on the parent.
        /// </summary>
        public enum eGeoWork
        {
            /// <summary>
            /// Build the structure from the xml Properties.
            /// </summary>
            build,
            /// <summary>
            /// update the data of Geo objects.
            /// </summary>
            update,
            /// <summary>
            /// create and push data.
            /// </summary>
            create,
            /// <summary>
            /// Remove objects.
            /// </summary>
            delete,
            /// <summary>
            /// Show the view.
            /// </summary>
            show,
            /// <summary>
            /// hide the view.
            /// </summary>
            hide,
            /// <summary>
            /// Update Properties and Data if necessary.
            /// </summary>
            incrementalUpdate,
        }

        /// <summary>
        /// Pending work in arrival order; the queue object is also the lock and the Wait/Pulse
        /// monitor shared by producers and run.
        /// </summary>
        private volatile Queue<eGeoWork>   actions;
        /// <summary>
        /// Checked by run at the top of each loop pass; set by stop and Dispose.
        /// </summary>
        private volatile bool              m_bStop;
        private          IxGeoViewImp      m_Parent;

        public GeoViewWorker(IxGeoViewImp view)
        {
            m_Parent = view;
            actions = new Queue<eGeoWork>(20);
        }

        /// <summary>
        /// Only sets the flag; it neither clears the queue nor wakes a waiting run loop, so the
        /// loop ends after its next wake-up.
        /// </summary>
        public void Dispose()
        {
            m_bStop = true;
        }

        /// <summary>
        /// Clearing before pulsing means the woken run loop finds nothing to dequeue and then
        /// leaves because the flag is set.
        /// </summary>
        public void stop()
        {
            lock (actions)
            {
                actions.Clear();
                m_bStop = true;
                Monitor.Pulse(actions);
            }
        }

        /// <summary>
        /// Blocking loop for the worker thread; without a parent it returns at once.
        /// </summary>
        public void run()
        {
            if (m_Parent == null)
            {
                return;
            }

            while (m_bStop == false)
            {
                lock (actions)
                {
                    // Wait releases the lock while sleeping and takes it back before returning;
                    // the count is checked again below because a stop pulse arrives with an empty
                    // queue.
                    if (actions.Count == 0)
                    {
                        Monitor.Wait(actions);
                    }
                    // An exception from the parent is traced and the loop goes on with the next
                    // action rather than ending the thread.
                    try
                    {
                        if (actions.Count > 0)
                        {
                            eGeoWork action = actions.Dequeue();
                            switch (action)
                            {
                                case eGeoWork.update:
                                    {
                                        m_Parent.imp_Update();
                                    }
                                    break;
                                case eGeoWork.incrementalUpdate:
                                    {
                                        m_Parent.imp_PushUpdate();
                                    }
                                    break;
                                case eGeoWork.build:
                                    {
                                        m_Parent.imp_Build();
                                    }
                                    break;
                                case eGeoWork.create:
                                    {
                                        m_Parent.imp_Create();
                                        // This runs inside the queue lock, and Monitor locks are
                                        // reentrant on the same thread, so addAction does not
                                        // block; the update lands behind any work already pending.
                                        addAction(eGeoWork.update);
                                    }
                                    break;
                                case eGeoWork.delete:
                                    {
                                        m_Parent.imp_Delete();
                                    }
                                    break;
                                case eGeoWork.show:
                                    {
                                        m_Parent.imp_Show();
                                    }
                                    break;
                                case eGeoWork.hide:
                                    {
                                        m_Parent.imp_Hide();
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Exception While Working in view: " + e.Message + ", " + e.StackTrace);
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
        /// Producers call this from any thread; every branch that enqueues also pulses so a waiting
        /// run loop wakes.
        /// </summary>
        private void addAction(eGeoWork action)
        {
            lock (actions)
            {
                // Example: pending show, update, then delete leaves only delete in the queue.
                if (action == eGeoWork.delete)
                {
                    actions.Clear();
                    actions.Enqueue(action);
                    Monitor.Pulse(actions);
                }
                else if (action == eGeoWork.update)
                {
                    actions.Enqueue(action);
                    Monitor.Pulse(actions);
                }
                else if (action == eGeoWork.incrementalUpdate)
                {
                    // Example: with incrementalUpdate already pending, another one leaves the
                    // queue unchanged, while a plain update is always appended.
                    if (!actions.Contains(action))
                    {
                        actions.Enqueue(action);
                        Monitor.Pulse(actions);
                    }
                }
                else
                {
                    actions.Enqueue(action);
                    Monitor.Pulse(actions);
                }

            }
        }
       

    }
}
