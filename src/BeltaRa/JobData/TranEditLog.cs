/*
 * Mutable edit log row where OldValue and NewValue are strings whatever the edited field's type,
 * so numbers and dates appear as text.
 */
using System;

namespace BeltaRa.JobData
{
    public class TranEditLog
    {
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string FieldName { get; set; }
        public string NewValue { get; set; }
        public string OldValue { get; set; }
        public Nullable<int> TranNo { get; set; }
        public string UserId { get; set; }
    }
}
