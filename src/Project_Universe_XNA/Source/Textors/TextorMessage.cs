/*
 * Creates timed text messages that add themselves to the shared Textor list, unless a listed
 * message already has the same first line. Each constructor sets the text, a lifetime that is five
 * seconds unless given, and zeroed fade values. It then creates the list if it is missing, adds
 * itself and writes the text to the console between blank lines.
 */
using Project_Universe_XNA.Source;
using System;
using System.Collections.Generic;

namespace Project_Universe_XNA.Source.Textors
{
    public class TextorMessage
    {
        public string Text;
        public string TextLineTwo;

        /// <summary>
        /// Full lifetime in seconds; Textor.Update divides the remaining time by it.
        /// </summary>
        public float TimeToLive;
        public float TimeLeftToLive;
        /// <summary>
        /// Starts at 0, so the message is fully transparent until the first Update sets the real
        /// fraction.
        /// </summary>
        public float AlphaAmount;

        public float LifeTimePercent;

        public TextorMessage(string in_Text)
        {
            // On a duplicate first line the object is built but keeps default fields and is never
            // listed, so it is never shown.
            if (DoesThisNotExist(in_Text))
            {
                Text = in_Text;
                TimeLeftToLive = TimeToLive = 5f;
                AlphaAmount = 0f;
                LifeTimePercent = 0f;

                // Creating the list here lets messages queue before StartUp, but a later StartUp
                // discards them.
                if (Textor.GET.Messages != null)
                {
                    Textor.GET.Messages.Add(this);
                }
                else { Textor.GET.Messages = new List<TextorMessage>(); Textor.GET.Messages.Add(this); }


                Console.WriteLine("");
                Console.WriteLine(in_Text);
                Console.WriteLine("");
            }
        }

        public TextorMessage(string in_Text, float in_TimeToLive)
        {
            if (DoesThisNotExist(in_Text))
            {
                Text = in_Text;
                // A lifetime of zero or less puts the remaining time at or below zero after the
                // first Update, so the message is removed then.
                TimeLeftToLive = TimeToLive = in_TimeToLive;
                AlphaAmount = 0f;
                LifeTimePercent = 0f;

                if (Textor.GET.Messages != null)
                {
                    Textor.GET.Messages.Add(this);
                }
                else { Textor.GET.Messages = new List<TextorMessage>(); Textor.GET.Messages.Add(this); }


                Console.WriteLine("");
                Console.WriteLine(in_Text);
                Console.WriteLine("");
            }
        }

        public TextorMessage(string in_Text, string in_TextLineTwo)
        {
            if (DoesThisNotExist(in_Text))
            {
                Text = in_Text;
                TextLineTwo = in_TextLineTwo;
                TimeLeftToLive = TimeToLive = 5f;
                AlphaAmount = 0f;
                LifeTimePercent = 0f;

                if (Textor.GET.Messages != null)
                {
                    Textor.GET.Messages.Add(this);
                }
                else { Textor.GET.Messages = new List<TextorMessage>(); Textor.GET.Messages.Add(this); }


                Console.WriteLine("");
                Console.WriteLine(in_Text);
                Console.WriteLine("");
            }
        }

        public TextorMessage(string in_Text, string in_TextLineTwo, float in_TimeToLive)
        {
            if (DoesThisNotExist(in_Text))
            {
                Text = in_Text;
                TextLineTwo = in_TextLineTwo;
                TimeLeftToLive = TimeToLive = in_TimeToLive;
                AlphaAmount = 0f;
                LifeTimePercent = 0f;

                if (Textor.GET.Messages != null)
                {
                    Textor.GET.Messages.Add(this);
                }
                else { Textor.GET.Messages = new List<TextorMessage>(); Textor.GET.Messages.Add(this); }


                Console.WriteLine("");
                Console.WriteLine(in_Text);
                Console.WriteLine("");
            }
        }

        /// <summary>
        /// Compares only the first line, by ordinal string equality, against messages still alive.
        /// Two messages with the same first line and different second lines count as duplicates.
        /// </summary>
        bool DoesThisNotExist(string in_Text)
        {
            if (Textor.GET.Messages == null)
            {
                return true;
            }

            for (int i = 0; i < Textor.GET.Messages.Count; i++)
            {
                if (in_Text == Textor.GET.Messages[i].Text)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
