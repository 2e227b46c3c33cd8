using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace NORTALOR
{
    /// <summary>
    /// Timers are pooled: a timer moves from the active list to the expired list when it finishes,
    /// and GetTimer reuses expired ones before allocating.
    /// </summary>
    public class Timer
    {
        // The reusable timer objects.
        private static readonly List<Timer> expiredTimers = new List<Timer>();

        /// <summary>
        /// Holds every timer that is still counting; only Update moves entries out of this list.
        /// </summary>
        private static readonly List<Timer> activeTimers = new List<Timer>();

        // A temp list of timers used in iteration.
        private static readonly List<Timer> tempTimers = new List<Timer>();

        // The kind of tick action the timer calls.
        private enum TickEvent
        {
            /// <summary>
            /// Exactly one of the four action fields is set for each kind, and Update calls the one
            /// that matches this value.
            /// </summary>
            Tick,
            TickWithData,
            TickWithTimer,
            TickWithTimerAndData
        }

        // The tick action to fire when the timer expires
        private Timer.TickEvent tickEvent;
        private System.Action tick;
        private System.Action<object> tickWithData;
        private System.Action<Timer> tickWithTimer;
        private System.Action<Timer, object> tickWithTimerAndData;

        // The tick action's data
        private object tickData;

        // Whether the timer is expired or not.
        private bool expired = false;

        /// <summary>
        /// The amount of seconds between tick calls.
        /// </summary>
        public float TickLength { get; private set; }

        /// <summary>
        /// The amount of seconds that the timer is active.
        /// </summary>
        public float CurrentTime { get; private set; }
        
        /// <summary>
        /// Whether the timer repeats after tick is called or not.
        /// </summary>
        public bool Repeats { get; private set; }

        // Reusable timers should be created with a create method.
        private Timer() { }

        /// <summary>
        /// Immediately expires the timer.  This timer will not repeat again and is availible for reuse.
        /// </summary>
        public void Invalidate()
        {
            // The timer is moved to the expired pool on the next Update, not right away, so it can
            // still be in the active list until then.
            this.expired = true;
        }

        #region Create Methods
        /// <summary>
        /// Create a Timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action tickAction)
        {
            return CreateTimer(tickLength, tickAction, false);
        }

        /// <summary>
        /// Create a Repeating Timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <param name="repeats">True if the Timer should repeat after calling the action, false if the action is only called once.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action tickAction, bool repeats)
        {
            // Rejected here because Update would otherwise throw when it calls the action.
            if (tickAction == null)
                throw new ArgumentNullException("tickAction");

            // GetTimer resets every action field, so only the one assigned below is non-null.
            Timer timer = GetTimer(tickLength, repeats, null);
            timer.tick = tickAction;
            timer.tickEvent = TickEvent.Tick;
            return timer;
        }

        /// <summary>
        /// Create a timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action<Timer> tickAction)
        {
            return CreateTimer(tickLength, tickAction, false);
        }

        /// <summary>
        /// Create a Repeating Timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <param name="repeats">True if the Timer should repeat after calling the action, false if the action is only called once.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action<Timer> tickAction, bool repeats)
        {
            if (tickAction == null)
                throw new ArgumentNullException("tickAction");

            Timer timer = GetTimer(tickLength, repeats, null);
            timer.tickWithTimer = tickAction;
            timer.tickEvent = TickEvent.TickWithTimer;
            return timer;
        }

        /// <summary>
        /// Create a timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <param name="timerData">Data used by the call to the action when the timer runs out.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action<object> tickAction, object timerData)
        {
            return CreateTimer(tickLength, tickAction, timerData, false);
        }

        /// <summary>
        /// Create a Repeating Timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <param name="timerData">Data used by the call to the action when the timer runs out.</param>
        /// <param name="repeats">True if the Timer should repeat after calling the action, false if the action is only called once.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action<object> tickAction, object timerData, bool repeats)
        {
            if (tickAction == null)
                throw new ArgumentNullException("tickAction");

            Timer timer = GetTimer(tickLength, repeats, timerData);
            timer.tickWithData = tickAction;
            timer.tickEvent = TickEvent.TickWithData;
            return timer;
        }

        /// <summary>
        /// Create a timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <param name="timerData">Data used by the call to the action when the timer runs out.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action<Timer, object> tickAction, object timerData)
        {
            return CreateTimer(tickLength, tickAction, timerData, false);
        }

        /// <summary>
        /// Create a Repeating Timer.
        /// </summary>
        /// <param name="tickLength">How many seconds between tick calls.</param>
        /// <param name="tickAction">The action to be called when the timer runs out.</param>
        /// <param name="timerData">Data used by the call to the action when the timer runs out.</param>
        /// <param name="repeats">True if the Timer should repeat after calling the action, false if the action is only called once.</param>
        /// <returns>The Timer instance that you can use to Invalidate the timer.</returns>
        public static Timer CreateTimer(float tickLength, System.Action<Timer, object> tickAction, object timerData, bool repeats)
        {
            if (tickAction == null)
                throw new ArgumentNullException("tickAction");

            Timer timer = GetTimer(tickLength, repeats, timerData);
            timer.tickWithTimerAndData = tickAction;
            timer.tickEvent = TickEvent.TickWithTimerAndData;
            return timer;
        }
        #endregion Create Methods

        /// <summary>
        /// Called once per frame to update the Timer state.
        /// </summary>
        /// <param name="gameTime">Given to Game or GameScreen Update function.</param>
        public static void Update(GameTime gameTime)
        {
            // Need a temp list because timers can create more timers in their callbacks
            // and we want to update those next frame.
            tempTimers.Clear();
            // Timers created inside a callback join activeTimers but not this snapshot, so they
            // first advance next frame.
            tempTimers.AddRange(Timer.activeTimers);
            foreach (Timer timer in tempTimers)
            {
                if (!timer.expired)
                {
                    // Elapsed time is added before the check, so a 0.5 second timer fires on the
                    // first frame where the total reaches 0.5.
                    timer.CurrentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (timer.CurrentTime >= timer.TickLength)
                    {
                        switch (timer.tickEvent)
                        {
                            case TickEvent.Tick:
                                timer.tick();
                                break;
                            case TickEvent.TickWithData:
                                timer.tickWithData(timer.tickData);
                                break;
                            case TickEvent.TickWithTimer:
                                timer.tickWithTimer(timer);
                                break;
                            case TickEvent.TickWithTimerAndData:
                                timer.tickWithTimerAndData(timer, timer.tickData);
                                break;
                        }

                        // The leftover is carried over rather than set to zero. For example, with
                        // a length of 1.0 and a total of 1.2, the next count starts at 0.2. The
                        // timer fires at most once per frame, even when the frame is longer than
                        // the tick length.
                        timer.CurrentTime -= timer.TickLength;
                        if (!timer.Repeats)
                        {
                            // This is checked after the callback, so a callback that invalidates a
                            // repeating timer also stops it here.
                            timer.expired = true;
                        }
                    }
                }

                // This also catches timers invalidated from outside or inside a callback, even if
                // they have not reached their tick length.
                if (timer.expired)
                {
                    // Removing from activeTimers is allowed here because the loop runs over the
                    // tempTimers copy.
                    Timer.activeTimers.Remove(timer);
                    Timer.expiredTimers.Add(timer);
                }
            }
        }

        private static Timer GetTimer(float tickLength, bool repeats, object data)
        {
            Timer returnTimer = null;
            if (Timer.expiredTimers.Count > 0)
            {
                // The last timer is taken so the list does not need to shift its elements.
                returnTimer = expiredTimers[expiredTimers.Count - 1];
                expiredTimers.RemoveAt(Timer.expiredTimers.Count - 1);
            }

            if (returnTimer == null)
                returnTimer = new Timer();

            // Every field is reset because a reused timer still holds the action, data and time
            // from its previous use.
            returnTimer.TickLength = tickLength;
            returnTimer.tickData = data;
            returnTimer.Repeats = repeats;
            returnTimer.CurrentTime = 0;
            returnTimer.tick = null;
            returnTimer.tickWithData = null;
            returnTimer.tickWithTimer = null;
            returnTimer.tickWithTimerAndData = null;
            returnTimer.expired = false;
            // A reused Timer reference held by an earlier caller now controls this new timer, so
            // calling Invalidate on that old reference stops the new one.
            Timer.activeTimers.Add(returnTimer);

            return returnTimer;
        }
    }
}
