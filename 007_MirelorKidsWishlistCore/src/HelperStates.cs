/*
 * Drives a character's animation sequence as a queue of animation names. Each state maps, per
 * character, to a fixed sequence of names held in a dictionary keyed "State:character". QueueState
 * loads one sequence, and GetNextAnim hands the names out one at a time, refilling from the
 * current idle state whenever the queue runs dry. Changing the idle state drops whatever is
 * queued. GetAnimFPS supplies a frame rate per "character_animation" name, with a default of 10.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The available activities for the Character's actions.
    /// </summary>
    public class HelperStates
    {
        #region Properties, Indexers

        /// <summary>
        /// Raised on every GetNextAnim call, before the next name is taken, with null event
        /// arguments.
        /// </summary>
        public event EventHandler AnimEnded;

        /// <summary>
        /// Name returned by the latest GetNextAnim call. It is null when that call found nothing to
        /// play.
        /// </summary>
        public string LastAnim { get; private set; }    
        
        public State IdleState
        {
            get
            {
                return this._IdleState;
            }
            // Any assignment, even of the same value, empties the queue, so the next GetNextAnim
            // starts the new idle sequence.
            set
            {
                this._IdleState = value;

                m_animations.Clear();
            }
        }

        /// <summary>
        /// Number of names still waiting. Zero means the next GetNextAnim refills from the idle
        /// state.
        /// </summary>
        public int AnimCount => m_animations.Count;

        #endregion

        #region Methods

        /// <summary>
        /// Registers every state sequence once. Dictionary.Add throws on a repeated
        /// "State:character" key, so each pair may be added only once.
        /// </summary>
        public HelperStates()
        {
            // Idle sequences differ per character, so each is registered separately. A name
            // repeated three times, such as "Idle_05", plays three times in a row before the loop
            // ends.
            AddState(State.Idle, "Fly", new string[] { "Idle_01", "Action_01", "Idle_02", "Idle_03", "Action_02", "Idle_04", "Idle_Transition_Reverse", "Idle_05", "Idle_05", "Idle_05", "Idle_Transition" });
            AddState(State.Idle, "Gil", new string[] { "Idle_01", "Action_01", "Idle_02", "Idle_03", "Action_02", "Idle_04", "Idle_Transition_Reverse", "Idle_05", "Idle_05", "Idle_05", "Idle_Transition" });
            AddState(State.Idle, "Mo", new string[] { "Idle_01", "Action_01", "Idle_02", "Idle_03", "Action_02", "Action_03", "Idle_04", "Idle_Transition_Reverse", "Idle_05", "Idle_05", "Idle_05", "Idle_Transition" });
            AddState(State.Idle, "Squidge", new string[] { "Idle_01", "Action_01", "Idle_02", "Action_02", "Idle_03", "Idle_Transition_Reverse", "Idle_04", "Idle_04", "Idle_04", "Idle_Transition" });
            AddState(State.Idle, "Stik", new string[] { "Idle_01", "Action_01", "Idle_02", "Action_02", "Idle_03", "Idle_04", "Action_03", "Idle_05", "Idle_Transition_Reverse", "Idle_06", "Idle_06", "Idle_06", "Idle_Transition" });

            AddState(State.SelectIdle, "Fly", new string[] { "Idle_04" });
            AddState(State.SelectIdle, "Gil", new string[] { "Idle_03" });
            AddState(State.SelectIdle, "Mo", new string[] { "Idle_04" });
            AddState(State.SelectIdle, "Squidge", new string[] { "Idle_02" });
            AddState(State.SelectIdle, "Stik", new string[] { "Idle_03" });

            // This overload registers the same array for all five characters.
            AddState(State.Frame, new string[] { "Frame" });

            AddState(State.Celebrate, new string[] { "Celebration" });

            AddState(State.Jump, new string[] { "Jump" });

            AddState(State.Point, new string[] { "Pointing" });

            AddState(State.Wave, new string[] { "Wave" });

            AddState(State.EyesIdle, "Fly", new string[] { "Idle_05" });
            AddState(State.EyesIdle, "Gil", new string[] { "Idle_05" });
            AddState(State.EyesIdle, "Mo", new string[] { "Idle_05" });
            AddState(State.EyesIdle, "Squidge", new string[] { "Idle_04" });
            AddState(State.EyesIdle, "Stik", new string[] { "Idle_06" });

            AddState(State.EyesActive, new string[] { "Wave", "Jump" });

            // None yields a single empty-string name rather than null, so GetNextAnim returns an
            // empty string for it.
            AddState(State.None, new string[] { String.Empty });

            AddState(State.MultiIdle, new string[] { "Idle_01", "Action_01", "Idle_02" });
            AddState(State.LookAround, new string[] { "Idle_01" });
            AddState(State.LockedIdle, new string[] { "Idle_01" });
            AddState(State.LockedSelectedIdle, new string[] { "Idle_02" });
            AddState(State.ClickAnim, new string[] { "Jump" });
            AddState(State.Capture, new string[] { "Frame" });
            AddState(State.Voting, new string[] { "Pointing" });
            AddState(State.BoredBeneathBasket, new string[] { "Wave" });
            AddState(State.HappyBeneathBasket, new string[] { "Celebration" });

            // Only these character_animation names run at 20; every other name falls back to 10 in
            // GetAnimFPS.
            m_FPS.Add("Fly_Jump", 20);
            m_FPS.Add("Gil_Jump", 20);
            m_FPS.Add("Mo_Jump", 20);
            m_FPS.Add("Squidge_Frame", 20);
            m_FPS.Add("Squidge_Jump", 20);
            m_FPS.Add("Squidge_Celebration", 20);
            m_FPS.Add("Stik_Jump", 20);

            this.IdleState = State.Idle;
            m_animations.Clear();
        }

        public void Reset()
        {
            m_animations.Clear();
        }

        /// <summary>
        /// Replaces any queued names with the state's sequence. If nothing is registered for this
        /// state and character, as with Posing, the queue is left empty and the next GetNextAnim
        /// falls back to the idle sequence.
        /// </summary>
        public void QueueState(State state, string character)
        {
            m_animations.Clear();

            var anims = GetAnims(state, character);
            if (anims != null)
            {
                foreach (var anim in anims)
                {
                    m_animations.Enqueue(anim);
                }
            }
        }

        /// <summary>
        /// Unlike assigning IdleState directly, this keeps the queue when the state is unchanged,
        /// so a running idle sequence is not restarted.
        /// </summary>
        public void SetIdleState(State state)
        {
            if (state == this.IdleState)
                return;

            this.IdleState = state;
            m_animations.Clear();
        }

        /// <summary>
        /// Gets the next animation.
        /// </summary>
        /// <returns>
        /// The next animation.
        /// </returns>
        public string GetNextAnim(string character)
        {
            // Refills from the idle sequence for this character. An unregistered character finds
            // no entry, the queue stays empty and the call returns null.
            if (m_animations.Count == 0)
            {
                var anims = GetAnims(this.IdleState, character);
                if (anims != null)
                {
                    foreach (var anim in anims)
                    {
                        m_animations.Enqueue(anim);
                    }
                }
            }

            if (this.AnimEnded != null)
                this.AnimEnded(this, null);

            // Reset first, so a call with nothing to dequeue reports null rather than the previous
            // name.
            this.LastAnim = null;
            if (m_animations.Count > 0)
            {       
                // For Gil in Idle, eleven names are queued. The first call returns "Idle_01", and
                // the twelfth call refills the queue and returns "Idle_01" again.
                this.LastAnim = m_animations.Dequeue();
            }

            return this.LastAnim;
        }
        #endregion

        #region Private

        /// <summary>
        /// Stores the states.
        /// </summary>
        private readonly Dictionary<string, string[]> m_states = new Dictionary<string, string[]>();

        /// <summary>
        /// Stores the animation transitions (identified by the from and to animation).
        /// </summary>
        private readonly Dictionary<string, string[]> m_transitions = new Dictionary<string, string[]>();

        /// <summary>
        /// Stores the next animations.
        /// </summary>
        private readonly Queue<string> m_animations = new Queue<string>();

        /// <summary>
        /// Stores the frame rate of animations.
        /// </summary>
        private readonly Dictionary<string, int> m_FPS = new Dictionary<string, int>();

        private State _IdleState;

        /// <summary>
        /// Returns null when no sequence is registered for the pair; the character part of the key
        /// is matched exactly, including case.
        /// </summary>
        private string[] GetAnims(State state, string character)
        {
            // State.Idle with "Mo" gives the key "Idle:Mo".
            var stateKey = $"{state}:{character}";
            string[] anims = null;
            m_states.TryGetValue(stateKey, out anims);

            return anims;
        }

        private void AddState(State state, string[] animations)
        {
            this.AddState(state, "Fly", animations);
            this.AddState(state, "Gil", animations);
            this.AddState(state, "Mo", animations);
            this.AddState(state, "Squidge", animations);
            this.AddState(state, "Stik", animations);
        }
        private void AddState(State state, string character, string[] animations)
        {
            this.m_states.Add($"{state}:{character}", animations);
        }     

        private void AddTransition(string fromAnim, string toAnim, string[] animations)
        { }
        private void AddTransition(State state, string character, string[] animations)
        { }

        #endregion
        /// <summary>
        /// Takes the combined name: "Squidge_Frame" gives 20, while "Fly_Frame" or a bare "Jump"
        /// gives 10.
        /// </summary>
        public int GetAnimFPS(string animation)
        {
            if (m_FPS.ContainsKey(animation))
                return m_FPS[animation];

            return 10;
        }

        #region Members

        /// <summary>
        /// Available states for a character.
        /// </summary>
        public enum State
        {
            Idle,
            Frame,
            Celebrate,
            Jump,
            Point,
            Wave,
            /// <summary>
            /// Posing has no registered sequence, so queuing it leaves the queue empty.
            /// </summary>
            Posing,
            EyesIdle,
            EyesActive,
            SelectIdle,
            None,
            MultiIdle,
            Voting,
            LockedIdle,
            LockedSelectedIdle,
            ClickAnim,
            LookAround,
            Capture,
            BoredBeneathBasket,
            HappyBeneathBasket
        }

        #endregion
    }
}
