/*
 * Carries one message: its description, severity, note and subject, the time it was made, and id
 * and id_parent numbers. The four-argument constructor stamps the local time, and Duplicate
 * returns a shallow member-wise copy.
 */
using System;

namespace brariDex
{
    /// <summary>One message of a Slz message list: what, how bad, about whom.</summary>
    [Serializable]
    public class Spr
    {
        public DateTime time;
        public int id;
        public int id_parent;
        public Trace.State state = Trace.State.Unknown;
        public string description;
        public string notice;
        public string subject;

        public Spr() { }
        public Spr(string description, Trace.State state, string notice, string subject)
        {
            this.time = DateTime.Now;
            this.description = description;
            this.state = state;
            this.notice = notice;
            this.subject = subject;
        }

        public Spr Duplicate() { return (Spr)MemberwiseClone(); }
    }
}
