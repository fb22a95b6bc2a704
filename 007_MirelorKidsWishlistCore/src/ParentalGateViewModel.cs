/*
 * Parental gate that asks a random arithmetic question with a two-digit answer, taken one digit at
 * a time from ten buttons. Once two digits are in, input is disabled for half a second and the
 * answer is checked. A match plays a sound and closes with "settings"; a miss sets a new question
 * and calls OnError. Init must run first so that a question exists and input is enabled.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System;
    using Consortium.Client.Core;

    public class ParentalGateViewModel : ConsortiumViewModel
    {
        #region Declarations

        private int m_answerValue;
        private SharedAudio m_audio;

        private string m_question;
        private string m_answer;
        private bool m_enabled;

        #endregion

        #region Constructors, Destructors

        public ParentalGateViewModel(SharedAudio audio)
        {
            m_audio = audio;
        }

        #endregion

        #region Properties, Indexers

        /// <summary>
        /// Optional callback run after a wrong answer, once the new question is already set.
        /// </summary>
        public Action OnError { get; set; }

        public string Question
        {
            get { return m_question; }
            set 
            { 
                m_question = value;
                this.RaisePropertyChanged(() => this.Question);
            }
        }

        public string Answer
        {
            get { return m_answer; }
            set 
            { 
                m_answer = value;
                this.RaisePropertyChanged(() => this.Answer);
            }
        }

        /// <summary>
        /// False while a two-digit answer is being checked.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set 
            { 
                m_enabled = value;
                this.RaisePropertyChanged(() => this.Enabled);
            }
        }

        #endregion

        #region Methods

        public void Init()
        {
            this.Enabled = true;

            this.MakeSum();
        }

        private void MakeSum()
        {
            var random = new Random();
            int total = 0;
            string question = string.Empty;
            // Retries until the result lies between 10 and 99, so every answer has exactly two
            // digits, matching the check in Append. Random.Next upper bounds are exclusive.
            // Addition gives 12 to 90 and always passes. With multiplication, 7 x 3 = 21 passes,
            // while 3 x 2 = 6 and 39 x 9 = 351 are retried. Subtraction below 10, such as 15 - 11
            // = 4, is retried.
            while ((total < 10) || (total >= 100))
            {
                int o1 = 0;
                int o2 = 0;
                switch (random.Next(3))
                {
                    case 0:
                        o1 = random.Next(8, 80);
                        o2 = random.Next(4, 12);
                        total = o1 + o2;
                        question = $"{o1} + {o2} =";
                        break;

                    case 1:
                        o1 = random.Next(3, 40);
                        o2 = random.Next(2, 10);
                        total = o1 * o2;
                        question = $"{o1} x {o2} =";
                        break;

                    default:
                        o1 = random.Next(15, 90);
                        o2 = random.Next(4, 12);
                        total = o1 - o2;
                        question = $"{o1} - {o2} =";
                        break;
                }
            }

            m_answerValue = total;
            // Clearing Answer lets the next two digits start a fresh attempt.
            this.Answer = string.Empty;
            this.Question = question;
        }

        public void Append(int number)
        {
            m_audio.PlayClick();

            this.Answer += number.ToString();
            // The check runs only at exactly two characters. An entry with a leading zero such as
            // "05" parses to 5, which never matches because every answer is at least 10.
            if (this.Answer.Length == 2)
            {
                this.Enabled = false;
                ScheduledTimer.CreateOneShot(TimeSpan.FromSeconds(0.5), () =>
                    {
                        var val = Int32.Parse(this.Answer);
                        if (val == m_answerValue)
                        {
                            m_audio.PlayAdd();

                            this.SetReturnParameters("settings");
                            this.Close();
                        }
                        else
                        {
                            this.MakeSum();
                            if (this.OnError != null)
                                this.OnError();
                        }

                        // Re-enabled on both paths, including after Close.
                        this.Enabled = true;
                    });
            }
        }

        public void OnCloseButton()
        {
            m_audio.PlayClose();
            this.Close();
        }

        /// <summary>
        /// Each digit button forwards its digit to Append.
        /// </summary>
        public void OnB0()
        {
            this.Append(0);
        }

        public void OnB1()
        {
            this.Append(1);
        }

        public void OnB2()
        {
            this.Append(2);
        }

        public void OnB3()
        {
            this.Append(3);
        }

        public void OnB4()
        {
            this.Append(4);
        }

        public void OnB5()
        {
            this.Append(5);
        }

        public void OnB6()
        {
            this.Append(6);
        }

        public void OnB7()
        {
            this.Append(7);
        }

        public void OnB8()
        {
            this.Append(8);
        }

        public void OnB9()
        {
            this.Append(9);
        }

        #endregion
    }
}
